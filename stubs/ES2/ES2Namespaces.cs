// Stand-in of Easy Save 2: the namespaces that files import.
namespace ES2Types
{
}

namespace ES2Internal
{
}
