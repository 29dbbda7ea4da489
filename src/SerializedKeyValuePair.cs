/*
 * Holds one generic key and value in public fields Unity can serialize.
 */
using System;

[System.Serializable]
public class SerializedKeyValuePair<TKey, TValue>
{
    [UnityEngine.SerializeField]
    public TKey Key;
    [UnityEngine.SerializeField]
    public TValue Value;
}
