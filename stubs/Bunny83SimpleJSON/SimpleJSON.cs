// Stand-in of the SimpleJSON library: files import its namespace and use none of its types.
namespace SimpleJSON
{
}
