/*
 * Typewriter effect for a UI Text. StartType takes the text already in the component, clears it,
 * and lets Update reveal m_words at charsPerSecond, with headingString and endingString placed
 * around the revealed part. A partly typed rich-text tag is never shown: the cut is pulled back,
 * and a whole quad tag or color span is shown in one step. Finish writes the full string, raises
 * TutorialTextEndEvent and invokes myEvent. A TutorialSkipEvent makes the next Update finish at
 * once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using PelviRio;

[RequireComponent(typeof(Text))]
public class TypeEffect : MonoBehaviour
{
	string endingString = string.Empty;
	public string headingString = string.Empty;
	public UnityEvent myEvent;
	public int charsPerSecond;
	public string mAudioClipName;

	bool m_isActive;
	float m_CurrentLength = 0;
	string m_words;
	Text m_text;
	private const string blank = "";
    private bool bSkip = false;
	void Start()
	{
		if (myEvent == null)
		{
			myEvent = new UnityEvent();
		}

		// Clamped to at least 1 so the revealed length always grows; at 0 the text would never
		// advance.
		charsPerSecond = Mathf.Max(1, charsPerSecond);

		if (GetComponent<TextPic>() != null)
		{
			endingString = string.Empty;
		}
	}
    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<TutorialSkipEvent>(this.OnTutorialSkipEvent,false);
    }
    // Unsubscribe to events.
    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<TutorialSkipEvent>(this.OnTutorialSkipEvent);        
    }
    private void OnTutorialSkipEvent(TutorialSkipEvent e)
    {        
        bSkip = true;
    }

    /// <summary>
    /// The words to type are whatever the Text shows at this moment, and the Text is then emptied.
    /// </summary>
    public void ReloadText()
	{

		m_text = GetComponent<Text>();
		m_words = m_text.text;
		m_text.text = string.Empty;
	}

	void ResetToBegin()
	{
		m_CurrentLength = 0;
	}

	public void StartType()
	{
		ReloadText();
		ResetToBegin();
		m_isActive = true;
        CitrusEventManager.instance.Raise(new TutorialTextStartEvent());
    }

    /// <summary>
    /// Restarts with the m_text and m_words set by an earlier ReloadText, so that call must already
    /// have happened.
    /// </summary>
    public void StartTypeNoReload()
    {
        ResetToBegin();
        m_isActive = true;
        CitrusEventManager.instance.Raise(new TutorialTextStartEvent());
    }

    /// <summary>
    /// Writes the complete text whatever the progress, and clears the skip flag and length so the
    /// next start begins fresh. Exceptions from myEvent listeners are caught and logged so they
    /// don't escape Update.
    /// </summary>
    public void Finish()
	{
		m_isActive = false;
        bSkip = false;
        m_CurrentLength = 0;
		m_text.text = headingString + AddBlankInToString(m_words) + endingString;
        CitrusEventManager.instance.Raise(new TutorialTextEndEvent());
        try
        {
            myEvent.Invoke();
        }
        catch(System.Exception e)
        {
            Debug.Log("Type writer exception" + e.Message);
        }

	}

	void OnStartWriter()
	{
		if (m_isActive == false)
		{
            return;
		}

		// Typing ends when the displayed text has reached the full target length or a skip has
		// been requested.
		if (m_text.text.Length == GetTotalStringLength() || bSkip)
		{
			Finish();
            return;
		}
            m_CurrentLength += charsPerSecond * Time.deltaTime;
            // The fractional length has passed the end of the words, so everything is shown.
            if ((int)m_CurrentLength > m_words.Length)
            {
                m_text.text = headingString + AddBlankInToString(m_words) + endingString;
                Finish();
                return;
            }

            var trimEndWords = m_words.Substring(0, (int)m_CurrentLength);

            int intent = 0; // for check the very front of < is <quad or <color
            for (int i = 0; i < trimEndWords.Length; i++)
            {
                string newChar = trimEndWords.Substring(i, 1);
                if (newChar == "<") { intent++; }
                if (newChar == ">") { intent--; }
            }

            // A positive count means the cut falls inside a tag. For "Hi <col" the count is 1 and
            // the length is pulled back to 4, just past the last '<', so the checks below can see
            // which tag follows.
            if (intent > 0)
            {
                m_CurrentLength = trimEndWords.LastIndexOf("<") + 1;
                trimEndWords = m_words.Substring(0, (int)m_CurrentLength);
            }

            // An opening quad tag jumps the length past its closing '>' so the whole tag appears
            // in one step.
            if (trimEndWords.EndsWith("<") && m_words.Substring((int)m_CurrentLength).StartsWith("quad"))
            {
                int quadEndIndex = m_words.Substring((int)m_CurrentLength).IndexOf(">");
                m_CurrentLength = m_CurrentLength + quadEndIndex + 1; // quad tags is always beginning string.
                m_text.text = headingString + AddBlankInToString(m_words.Substring(0, (int)m_CurrentLength)) + endingString;
                return;
            }
            else if (trimEndWords.EndsWith("<") && m_words.Substring((int)m_CurrentLength).StartsWith("color"))
            {
                // Jumps to just past the matching "/color>" (7 characters) so the coloured run
                // appears whole with its closing tag.
                int colorEndIndex = m_words.Substring((int)m_CurrentLength).IndexOf("/color>");
                m_CurrentLength = m_CurrentLength + colorEndIndex + 7; // color tags is always beginning string.
                m_text.text = headingString + AddBlankInToString(m_words.Substring(0, (int)m_CurrentLength)) + endingString;
                return;
            }
            else if (trimEndWords.EndsWith("<") && m_words.Substring((int)m_CurrentLength).StartsWith("/color>"))
            {
                // A closing color tag directly after '<' is skipped over in full.
                m_CurrentLength = m_CurrentLength + 7; // color tags is always beginning string.
                m_text.text = headingString + AddBlankInToString(m_words.Substring(0, (int)m_CurrentLength)) + endingString;
                return;
            }
            else
            {
                // Looks for the next opening and closing color tags in the rest of the words to
                // tell whether the cut lies inside a coloured run.
                int colorStartIndex = m_words.Substring((int)m_CurrentLength).IndexOf("<color");
                int colorEndIndex = m_words.Substring((int)m_CurrentLength).IndexOf("/color>");

                bool isFinishColorTag = false;
                // A closing tag with no later opening tag means the cut is inside a color span.
                if (colorEndIndex != -1 && colorStartIndex == -1)
                {
                    isFinishColorTag = true;
                }
                else if (colorEndIndex < colorStartIndex)
                {
                    isFinishColorTag = true;
                }

                // Inside a span, the text is revealed through its closing tag so the coloured part
                // never shows half-formatted.
                if (isFinishColorTag)
                {
                    colorEndIndex = m_words.Substring((int)m_CurrentLength).IndexOf("/color>");
                    m_CurrentLength = m_CurrentLength + colorEndIndex + 7; // color tags is always beginning string.
                    m_text.text = headingString + AddBlankInToString(m_words.Substring(0, (int)m_CurrentLength)) + endingString;
                    return;
                }
                else
                {
                    // Plain text: shows the prefix exactly as cut.
                    m_text.text = headingString + AddBlankInToString(trimEndWords) + endingString;
                }
            }

	}

	/// <summary>
	/// Replaces each "\n" with "\n", so the result equals the input and the lengths used in
	/// GetTotalStringLength match what is displayed.
	/// </summary>
	string AddBlankInToString(string originalString)
	{
		return originalString.Replace("\n", "\n");
	}

	void Update()
	{
		OnStartWriter();
	}
	/// <summary>
	/// Target length for the completion check, counting the heading and the ending.
	/// </summary>
	int GetTotalStringLength()
	{

		return headingString.Length + AddBlankInToString(m_words).Length + endingString.Length;
	}
}
