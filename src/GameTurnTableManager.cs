/*
 * Lazily created singleton that loads the turntable table and draws weighted random rewards from
 * it. Init sums each row's normal, special and ad weights into three totals once. findReward takes
 * the total for the spin mode, draws a number below it and walks the rows in index order until the
 * running weight passes the draw.
 */
using System.Collections.Generic;
using PelviRio;
using GameDataEditor;
using UnityEngine;

public class GameTurnTableManager
{
    private static GameTurnTableManager sSelf;
    private static string SchemaTurnTable = "Turntable";
    public Dictionary<int, GameDataManager.IDataWrapper> TurnTableDic;

    /// <summary>
    /// Computed once in Init and read by findReward as the upper bound of the draw for each mode.
    /// </summary>
    public int totalNormalWeight = 0;
    public int totalSpecialWeight = 0;
    public int totalAdsWeight = 0;

    public enum SpinMode
    {
        Normal = 0,
        Special,
        Ads,
    };

    public static GameTurnTableManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameTurnTableManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    private void Init()
    {
        GameDataManager.Instance.AddDataMap<GDETurntableData, GameDataTurnTable>(SchemaTurnTable);
        TurnTableDic = GameDataManager.Instance.GetDataMap(SchemaTurnTable);

        for (int i = 0; i < TurnTableDic.Count; i++)
        {
            // Rows are read by index 0 to Count-1, which requires the map's keys to be exactly
            // those numbers.
            GameDataTurnTable turntable = TurnTableDic[i] as GameDataTurnTable;

            totalNormalWeight += turntable.NormalTable;
            totalSpecialWeight += turntable.SpecialTable;
            totalAdsWeight += turntable.VideoTable;
        }
    }

    public GameDataTurnTable findReward(SpinMode mode)
    {
        //random into a number between 0-totalWeight
        int totalWeight = 0;

        if (mode == SpinMode.Normal)
        {
            totalWeight = totalNormalWeight;
        }
        else if(mode == SpinMode.Special)
        {
            totalWeight = totalSpecialWeight;
        }
        else
        {
            totalWeight = totalAdsWeight;
        }

        // The integer overload excludes the upper bound, so the draw falls in [0, totalWeight);
        // with a total of 0 it returns 0.
        int randomNumber = UnityEngine.Random.Range(0, totalWeight);

        GameDebug.Log("random number is " + randomNumber);
        //sum up the weights of each item in a loop until found
        int sum = 0;

        for (int i = 0; i < TurnTableDic.Count; i++)
        {
            GameDataTurnTable turntable = TurnTableDic[i] as GameDataTurnTable;

            if (mode == SpinMode.Normal)
            {
                sum += turntable.NormalTable;
            }
            else if (mode == SpinMode.Special)
            {
                sum += turntable.SpecialTable;
            }
            else
            {
                sum += turntable.VideoTable;
            }

            // Example: weights 2, 0 and 3 with a draw of 2 give running sums 2, 2 and 5, so row 2
            // is returned. A zero-weight row is never picked, because its sum equals the previous
            // sum, which was not above the draw.
            if (sum > randomNumber)
            {
                return turntable;
            }
        }

        // Reached only when no running sum exceeds the draw, for example when every weight for the
        // mode is 0.
        return TurnTableDic[TurnTableDic.Count - 1] as GameDataTurnTable;
    }	
}
