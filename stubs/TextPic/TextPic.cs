// Stand-in of the TextPic asset component (a Text with inline pictures): the game only looks for it.
using UnityEngine.UI;

public class TextPic : Text
{
}
