/*
 * Names four serializable map event kinds, numbered 0 to 3 from Interview.
 */
using System;

[Serializable]
public enum MapEventType
{
    Interview = 0,
    RandomEvent,
    TownHall,
    PoliticalOpportunity,
}
