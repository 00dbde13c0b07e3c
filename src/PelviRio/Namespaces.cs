// Namespaces of the studio's framework that files import; their types are not in this part of the program.
namespace CitrusDefines
{
}

namespace SharedUtility
{
}

namespace GameUtilities
{
}

namespace PrideTro.Utils
{
}

namespace PelviRio.UI
{
}

namespace PelviRio.DictionaryParser
{
}
