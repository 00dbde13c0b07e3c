// Stand-in of More Effective Coroutines: a file imports its namespace and uses none of its types.
namespace MovementEffects
{
}
