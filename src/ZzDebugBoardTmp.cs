// TEMPORARY debug aid, to be removed.
using System.Text;
using UnityEngine;
public class ZzDebugBoardTmp : MonoBehaviour
{
    string last;
    void Update()
    {
        GameMain gm = GameMain.Instance;
        if (gm == null || gm.Level == null || gm.GetScene() == null) return;
        PuzzleSceneInstance s = gm.GetScene();
        StringBuilder sb = new StringBuilder();
        for (int y = s.Height - 1; y >= 0; y--)
        {
            sb.Append("y" + y + " ");
            for (int x = 0; x < s.Width; x++)
            {
                PuzzleBlock b = s.PuzzleBlocks[y * s.Width + x];
                PuzzleNodeInstance n = b.StayingNode as PuzzleNodeInstance;
                if (!b.ValidBlock()) sb.Append("  ");
                else if (n == null) sb.Append(" .");
                else if (n.Type == PuzzleNodeInstance.NodeType.Normal) sb.Append(" " + n.Value.ToString()[0]);
                else sb.Append(" " + (n.Type == PuzzleNodeInstance.NodeType.Item ? n.Item.ToString()[0] : '?'));
            }
            // which x does Find pick per colour in this row
            sb.Append("   find:");
            foreach (string c in new[] { "Blue", "Red", "Green", "Yellow", "Purple", "Orange" })
            {
                GameObject go = GameObject.Find("GameMain/NodeMask/Row" + y + "/PuzzleNodeNormal" + c);
                if (go != null) sb.Append(" " + c[0] + "=" + go.GetComponent<GamePuzzleNode>().NodeInstance.StayingBlock?.Coord.x);
            }
            sb.AppendLine();
        }
        string tg = "";
        for (int i = 0; i < gm.Level.Targets.Count; i++) tg += gm.Level.Targets[i].Type + ":" + gm.Level.GetTargetCounter(i) + " ";
        string head = "state=" + gm.State + " idle=" + s.IsInIdle() + " moves=" + gm.Level.GetLimitCounter(GameMain.LimitType.Move) + " score=" + gm.Level.GameScore + " stars=" + gm.Level.GetStarsNum() + " targets=" + tg;
        string all = head + "\n" + sb;
        if (s.IsInIdle() && all != last)
        {
            last = all;
            System.Console.Error.WriteLine("BOARD " + Time.time.ToString("F1") + " " + all);
        }
    }
}
