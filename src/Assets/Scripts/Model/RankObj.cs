/*
 * Rank table entry; its name and score become JSON fields.
 */
using System;

[Serializable]
public  class RankObj
{
    public String name { get; set; }
    public int score { get; set; }
}
