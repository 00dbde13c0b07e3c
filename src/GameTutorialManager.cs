/*
 * Lazily created singleton that indexes tutorial rows by chapter and step and tracks which chapter
 * and step are running. Init files each row under its Chapter and Step and records the highest
 * chapter, and lookups by chapter and step go through that index. StartNewTutorial takes the next
 * queued id, sets the chapter to id+1 and starts at step 1. StartNextStep advances until no row
 * exists, and ResetTutorial clears the state so another queued tutorial can start.
 */
using System.Collections.Generic;
using PelviRio;
using GameDataEditor;

public class GameTutorialManager
{
    private static GameTutorialManager sSelf;
    private static string SchemaTutorial = "Tutorial";
    public Dictionary<int, GameDataManager.IDataWrapper> TutorialDic;
    /// <summary>
    /// Maps chapter to a map of step to tutorial id, filled once in Init.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> TutorialIdDict = new Dictionary<int, Dictionary<int, int>>();

    public List<int> WaitQueue = new List<int>();

    public bool RunTutorial = false;

    public int CurrentChapter = 0;
    public int CurrentStep = 0;

    private int MaxChapterCount = 0;

	//special handling
	public const int LottoryTutorId = 54;
	public const int LottoryTutorLevel = 7;
    public static GameTutorialManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameTutorialManager();
                sSelf.Init();

            }
            return sSelf;
        }
    }
    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GDETutorialData, GameDataTutorial>(SchemaTutorial);
        TutorialDic = GameDataManager.Instance.GetDataMap(SchemaTutorial);
        foreach (var id in TutorialDic.Keys)
        {
            var tut = GetTutorial(id);
            if (!TutorialIdDict.ContainsKey(tut.Chapter))
            {
                TutorialIdDict.Add(tut.Chapter, new Dictionary<int, int>());
            }
            var dic = TutorialIdDict[tut.Chapter];
            // A duplicate step is logged, and then Add throws ArgumentException for the same key.
            if (dic.ContainsKey(tut.Step))
            {
                GameDebug.LogError("Tutorial Id:" + tut.Id + " step error! ");
            }
            dic.Add(tut.Step, id);
            MaxChapterCount = UnityEngine.Mathf.Max(MaxChapterCount, tut.Chapter);
        }
    }

    public GameDataTutorial GetTutorial(int id)
    {
        return TutorialDic[id] as GameDataTutorial;
    }

    public GameDataTutorial GetTutorial(int chapter, int step)
    {
        if (TutorialIdDict.ContainsKey(chapter))
        {
            var dic = TutorialIdDict[chapter];
            if (dic.ContainsKey(step))
            {
                return GetTutorial(dic[step]);
            }
        }
        // Null when either the chapter or the step has no row; StartNextStep uses this as the
        // end-of-chapter signal.
        return null;
    }

    public GameDataTutorial GetNowTutorial()
    {
        return GetTutorial(CurrentChapter, CurrentStep);
    }

    public bool StartNextStep()
    {
        // Increments even when no next step exists, so CurrentStep can end up one past the last
        // step.
        CurrentStep += 1;
        return GetNowTutorial() != null;
    }


    public int StartNewTutorial()
    {
        // Returns -1 while a chapter is running (CurrentChapter not 0) or while the queue is
        // empty. Example: a queue of [3] sets CurrentChapter to 4 and CurrentStep to 1, and
        // returns 3.
        if (WaitQueue.Count == 0 || CurrentChapter != 0) return -1;
        int id = WaitQueue[0];
        WaitQueue.RemoveAt(0);
        CurrentChapter = id + 1;
        CurrentStep = 1;
        RunTutorial = true;
        return id;
    }

    public int GetChapterMax()
    {
        return MaxChapterCount;
    }

    public void ResetTutorial()
    {
        CurrentChapter = 0;
        CurrentStep = 0;
        RunTutorial = false;
    }
}
