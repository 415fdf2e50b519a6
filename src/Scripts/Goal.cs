/*
 * Stores an inspector-edited goal list, each goal pairing a time and distance with a list of
 * ItemManager items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Goal : MonoBehaviour
{
    [Serializable]
    public class GoalSet
    {
        public int time;
        public int distance; //Meter

        public List<ItemManager.Item> items;
    }

    public List<GoalSet> goals;
}
