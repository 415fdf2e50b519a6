/*
 * Tests run in-process against LocalDB's static lists, the SelectCarDlg component and PlayerPrefs,
 * checking rank order, unlock bits, reinforcement bit lists and the saved selection. LocalDB state
 * is shared across tests, so the rank test clears its list first.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules the menu's jobs rest on: ranks, unlock bits, the saved selection, the reinforced lists.</summary>
public class RulesTests : InProcessTests
{
    [Fact]
    public void TheRankListIsSortedBestFirstAndCutToItsSize()
    {
        // With a cap of 3, the scores 5, 9, 1 and 7 sort to 9, 7, 5, 1, and the 1 is dropped.
        new GameObject("Global").AddComponent<Global>().maxRankSize = 3;
        LocalDB.rankList.Clear();
        foreach (int score in new[] { 5, 9, 1, 7 }) LocalDB.addScore("p" + score, score);
        Assert.Equal(new[] { 9, 7, 5 }, LocalDB.rankList.ConvertAll(r => r.score));
        Assert.Equal("[{\"name\":\"p9\",\"score\":9},{\"name\":\"p7\",\"score\":7},{\"name\":\"p5\",\"score\":5}]",
            PlayerPrefs.GetString("com.selvivan.DeathMoto3D.ranklist"));
    }

    [Fact]
    public void UnlockBitsDecideWhichMotosAreLocked()
    {
        var holder = new GameObject("holder");
        // Deactivating the holder first keeps Unity from running the dialog's Awake and OnEnable
        // when it is added.
        holder.SetActive(false);
        var select = holder.AddComponent<SelectCarDlg>();
        // 0x5 is binary 101, which sets bits 0 and 2, so motos 0 and 2 are unlocked.
        LocalDB.unlockCar = 0x5;
        Assert.False(select.isLocked(0));
        Assert.True(select.isLocked(1));
        Assert.False(select.isLocked(2));
        Assert.True(select.isLocked(3));
    }

    [Fact]
    public void ReinforcedListsGrowBitByBitAndGiveTheirRanks()
    {
        // Each call sets one more bit, so two calls leave entry 2 at binary 11, which is 3, and
        // rank 2.
        LocalDB.addReinforcedCoin(2);
        LocalDB.addReinforcedCoin(2);
        Assert.Equal(2, LocalDB.getReinforcedCoinRank(2));
        Assert.Equal(0, LocalDB.getReinforcedCoinRank(0));
        LocalDB.addReinforcedNitrogen(1, 0);
        LocalDB.addReinforcedNitrogen(1, 2);
        Assert.Equal(1, LocalDB.getReinforcedNitrogenRank(1));
        LocalDB.addReinforcedScore(0);
        Assert.Equal(1, LocalDB.getReinforcedScoreRank(0));
        Assert.Equal("[0,0,3]", PlayerPrefs.GetString("com.selvivan.DeathMoto3D.reinforcedCoinList"));
        Assert.Equal("[0,5]", PlayerPrefs.GetString("com.selvivan.DeathMoto3D.reinforcedNitrogen"));
    }

    [Fact]
    public void ALockedSavedSelectionFallsBackToTheFirstMoto()
    {
        using (var s = new PlayerSession())
        {
            // The saved moto 2 is not among the unlocked bits, which are only bit 0, so the dialog
            // falls back to moto 0.
            File.WriteAllText(s.Prefs, "{\"com.selvivan.DeathMoto3D.selectCar\": 2, \"com.selvivan.DeathMoto3D.unlockCar\": 1}");
            string output = s.Run(PlayerSession.ToSelection + "show SelectCarDlg/MotoName\n");
            Assert.Contains("MotoName \"Horse\"", PlayerSession.After(output, "show SelectCarDlg/MotoName"));
        }
    }
}
