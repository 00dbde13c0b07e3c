/*
 * Computes game numbers from positional float arguments: scores, task counts, ally energy and
 * kitchen upgrade cost. GetResult chooses the formula by name and casts arguments to int where
 * needed, which truncates them. None, Count or any name without a case returns 0.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

public class GameFormulaManager
{
    public enum FormulaName
    {
        None = -1,
        NormalNodeAddScore = 0,
        EndGameScore = 1,
        RandomTaskRequirCount = 2,
        AllyEnergy = 3,
        KitchenAddStoreLimitCost = 4,
        Count
    }

    #region Algorithm Implementation
    public static float GetResult(FormulaName name, params float[] args)
    {
        switch (name)
        {
            case FormulaName.NormalNodeAddScore:
                return GetNormalNodeAddScore((int)args[0]);
            case FormulaName.EndGameScore:
                return GetEndGameScore(args[0], args[1]);
            case FormulaName.RandomTaskRequirCount:
                return GetCertainTaskRequirCount(args);
            case FormulaName.AllyEnergy:
                return GetAllyEnergy((int)args[0], args[1], args[2]);
            case FormulaName.KitchenAddStoreLimitCost:
                return GetKitchenAddStoreLimitCost((int)args[0]);
        }
        return 0;
    }

    private static int GetNormalNodeAddScore(int count)
    {
        // count 3 gives 3^1.6 ≈ 5.8, rounded up to 6, then 60; count 4 gives about 9.19, then 100.
        return 10 * Mathf.CeilToInt(Mathf.Pow(count, 1.6f));
    }

    private static int GetEndGameScore(float leftMoveRate, float leftTimeRate)
    {
        // Both parts use the same curve. A rate of 0.25 gives sqrt(25) = 5, times 50 is 250, times
        // 100 is 25000; a rate of 1 gives 50000.
        return GetLeftMoveScore(leftMoveRate) + GetLeftTimeScore(leftTimeRate);
    }

    private static int GetLeftMoveScore(float leftMoveRate)
    {
        return Mathf.CeilToInt(Mathf.Pow(leftMoveRate * 100, 0.5f) * 50) * 100;
    }

    private static int GetLeftTimeScore(float leftTimeRate)
    {
        return Mathf.CeilToInt(Mathf.Pow(leftTimeRate * 100, 0.5f) * 50) * 100;
    }

    private static int GetTaskRequirCount(int totalTime, int[] costTimes)
    {
        int biggestCostTime = 0;
        for (int i = 0; i < costTimes.Length; ++i)
        {
            if (biggestCostTime < costTimes[i])
            {
                biggestCostTime = costTimes[i];
            }
        }
        // Total time divided by the longest single cost, with integer division; if every cost is
        // zero the result is 0.
        int requirCount = biggestCostTime != 0 ? (totalTime / biggestCostTime) : 0;

        return GetCertainTaskRequirCount(requirCount);
    }

    private static int GetCertainTaskRequirCount(int requirCount)
    {
        // Scales the count by a random factor between 0.8 and 1.2, so 5 becomes 4, 5 or 6.
        return Mathf.RoundToInt(requirCount * Random.Range(0.8f, 1.2f));
    }

    /// <summary>
    /// args[0] is the total time and the rest are cost times, all truncated to int; (60, 5, 12)
    /// gives 60/12 = 5 before the random scaling. Fewer than two arguments give 0.
    /// </summary>
    private static int GetCertainTaskRequirCount(params float[] args)
    {
        if (args.Length < 2)
        {
            return 0;
        }

        List<int> costTimes = new List<int>();
        for (int i = 1; i < args.Length; ++i)
        {
            costTimes.Add((int)args[i]);
        }
        return GetTaskRequirCount((int)args[0], costTimes.ToArray());
    }

    private static float GetAllyEnergy(int count, float petEnergyCF, float levelEnergyCF)
    {
        // Counts above 4 are doubled, so (5, 2, 4) gives 10 × 6 / 2 = 30, while count 4 gives 4 ×
        // 6 / 2 = 12.
        int num = count <= 4 ? count : count * 2;
        return num * (petEnergyCF + levelEnergyCF) / 2f;
    }

    private static int GetKitchenAddStoreLimitCost(int times)
    {
        // times 4 gives 4^1.5 = 8, times 3 is 24.
        return Mathf.RoundToInt(Mathf.Pow(times, 1.5f) * 3);
    }
    #endregion
}
