/*
 * Keeps each item once in mList and repeated by weight in mWeightList, so random picks can be
 * uniform or weighted; add, remove and clear change both lists together.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeightList<T> where T : class
{
    private List<T> mList = new List<T>();
    private List<T> mWeightList = new List<T>();

    public void Add(T obj, int weight = 1)
    {
        mList.Add(obj);
        for (var i = 0; i < weight; i++)
        {
            mWeightList.Add(obj);
        }
    }

    public void Remove(T obj)
    {
        mList.RemoveAll(o => o == obj);
        mWeightList.RemoveAll(o => o == obj);
    }

    public List<T> GetWeightRandomList(int count)
    {
        return RandomList(mWeightList, count);
    }

    public List<T> GetRandomList(int count)
    {
        return RandomList(mList, count);
    }

    public void Clear()
    {
        mList.Clear();
        mWeightList.Clear();
    }

    public T this[int idx]
    {
        get { return mList[idx]; }
    }

    List<T> RandomList(List<T> list, int count)
    {
        // Picks without repeats, since every copy of a chosen item leaves tmp: with A at weight 3
        // and B at weight 1, the first weighted pick is A three times in four. count must not
        // exceed the number of distinct items.
        var tmp = new List<T>(list.ToArray());
        var result = new List<T>();
        for (var i = 0; i < count; i++)
        {
            T t = tmp[Random.Range(0, tmp.Count)];
            tmp.RemoveAll(obj => obj == t);
            result.Add(t);
        }
        return result;
    }

    public int Count
    {
        get { return mList.Count; }
    }
}
