// Stand-in of the JsonFx library: files import its namespace and use none of its types.
namespace JsonFx.Json
{
}
