// Stand-in of the store plug-in whose namespace files import; none of its types is used.
namespace Stores
{
}
