/*
 * Drives the menu through a separate player process. Each test opens a PlayerSession, feeds it one
 * script of commands, and checks the printed output, usually the slice after one command's echo
 * taken with PlayerSession.After, along with the JSON prefs file the player leaves behind. Each
 * session has its own prefs file, so a test can seed saved state by writing that file before Run,
 * and a second Run in the same session sees what the first saved. The using blocks delete the file
 * when a test ends.
 */
using Xunit;

public class MenuJobsTests
{
    [Fact]
    public void StartShowsTheMenuWithItsMusicAndAFirstRunsGold()
    {
        using (var s = new PlayerSession())
        {
            // ToSelection clicks Play and waits 1.5 s, so the selection dialog is up before its
            // gold is shown.
            string output = s.Run("show /MenuUI/MainUI/Main\n" + PlayerSession.ToSelection + "show SelectCarDlg/Gold\n");
            Assert.Contains("[audio] MenuBG plays at volume 0.50, looping", output);
            // The expected text is the indented tree that show prints: the play node with its Play
            // button one level below it.
            Assert.Contains("  play\n    Play\n", PlayerSession.After(output, "show /MenuUI/MainUI/Main"));
            // With no prefs file, a first run starts with 500 gold, the figure the later gold
            // tests build on.
            Assert.Contains("Gold \"500\"", PlayerSession.After(output, "show SelectCarDlg/Gold"));
        }
    }

    [Fact]
    public void EscapeShowsTheExitPromptAndEndsWithDataSaved()
    {
        using (var s = new PlayerSession())
        {
            string output = s.Run("click Main/option/Option\nslide OptionDlg/Music 0.3\nclick OptionDlg/Back\nkey Escape\nshow\n");
            Assert.Contains("[RiseSdk] OnExit: exit prompt answered yes\nplayer ends", output);
            // SavedPrefs is read after the process has exited, so this proves the 0.3 music volume
            // was written to disk and not just held in memory.
            Assert.Contains("\"com.selvivan.DeathMoto3D.musicVolume\": 0.3", s.SavedPrefs);
        }
    }

    [Fact]
    public void MoreCallsTheSdk()
    {
        using (var s = new PlayerSession())
            Assert.Contains("[RiseSdk] ShowMore", s.Run("click Main/more/More\n"));
    }

    [Fact]
    public void AClickPlaysItsSoundThroughTheAudioManager()
    {
        using (var s = new PlayerSession())
        {
            // Sound volume 0.3 is set before Back, so the Back click's own sound already plays at
            // that volume.
            string output = s.Run("click Main/option/Option\nslide OptionDlg/Sound 0.3\nclick OptionDlg/Back\n");
            Assert.Contains("[audio] Click plays at volume 0.30", PlayerSession.After(output, "click OptionDlg/Back"));
        }
    }

    [Fact]
    public void RankListsSavedScoresBestFirstAndHidesTheRest()
    {
        using (var s = new PlayerSession())
        {
            // Seeds the rank list as a JSON string nested inside the prefs JSON, hence the escaped
            // quotes: Ann at 900 and Bob at 300.
            System.IO.File.WriteAllText(s.Prefs, "{\"com.selvivan.DeathMoto3D.ranklist\": \"[{\\\"name\\\":\\\"Ann\\\",\\\"score\\\":900},{\\\"name\\\":\\\"Bob\\\",\\\"score\\\":300}]\"}");
            string output = s.Run("click Main/rank/Rank\nshow RankDlg\nclick RankDlg/Rate\nrun 0.5\nshow /MenuUI/PopupUI\nclick RateDlg/No\nrun 0.5\nclick RankDlg/Back\nshow Main\n");
            // Equal, not Contains, so any extra row fails: two saved scores give exactly two rows
            // numbered from 1, then the Back and Rate buttons.
            Assert.Equal("RankDlg\n  Row1\n    idx \"1\"\n    namefield \"Ann\"\n    score \"900\"\n  Row2\n    idx \"2\"\n    namefield \"Bob\"\n    score \"300\"\n  Back\n  Rate\n",
                PlayerSession.After(output, "show RankDlg"));
            // Rate opens its dialog under PopupUI; the 0.5 s runs give the dialog time to open and
            // to close.
            Assert.Contains("RateDlg", PlayerSession.After(output, "show /MenuUI/PopupUI"));
            // After No and Back, the main menu's play entry is shown again.
            Assert.Contains("  play\n", PlayerSession.After(output, "show Main"));
        }
    }

    [Fact]
    public void RateBlocksItsParentsButtonsUntilClosed()
    {
        using (var s = new PlayerSession())
        {
            // While the rate dialog is open, a click on More is refused; after Yes closes it, the
            // same click reaches the SDK.
            string output = s.Run("click Main/more/Rate\nrun 0.5\nclick Main/more/More\nclick RateDlg/Yes\nrun 0.5\nshow /MenuUI\nclick Main/more/More\n");
            Assert.Contains("can't: Main/more/More takes no click now", output);
            Assert.Contains("[RiseSdk] Rate: the store's rating page", output);
            // After takes the last "show /MenuUI" echo, so this checks that PopupUI is gone once
            // Yes has been answered.
            Assert.DoesNotContain("PopupUI", PlayerSession.After(output, "show /MenuUI"));
            // LastIndexOf in After finds the second More click, the one made after the dialog
            // closed.
            Assert.Contains("[RiseSdk] ShowMore", PlayerSession.After(output, "click Main/more/More"));
        }
    }

    [Fact]
    public void OptionsShowAndSaveTheVolumesForTheNextRun()
    {
        using (var s = new PlayerSession())
        {
            string first = s.Run("click Main/option/Option\nslide OptionDlg/Music 0.8\nslide OptionDlg/Sound 0.2\nslide OptionDlg/GravitySensor 0.7\nclick OptionDlg/Back\nshow Main/title\n");
            Assert.Contains("[audio] Click plays at volume 0.20", PlayerSession.After(first, "click OptionDlg/Back"));
            Assert.Contains("title", PlayerSession.After(first, "show Main/title"));
            // A second Run in the same session reads the same prefs file, so the menu music starts
            // at 0.80 and the sliders come back at 0.80, 0.20 and 0.70.
            string second = s.Run("click Main/option/Option\nshow OptionDlg\n");
            Assert.Contains("[audio] MenuBG plays at volume 0.80", second);
            Assert.Contains("Music [slider 0.80]\n  Sound [slider 0.20]\n  GravitySensor [slider 0.70]", PlayerSession.After(second, "show OptionDlg"));
        }
    }

    [Fact]
    public void SelectionStepsThroughTheMotosWrappingRound()
    {
        using (var s = new PlayerSession())
        {
            // Left from Horse wraps round to Rhinoceros, Right returns to Horse, and Right again
            // gives Smilodon; each 1.2 s run lets a change finish before the next click.
            string output = s.Run(PlayerSession.ToSelection + "show SelectCarDlg\nclick SelectCarBtn/Left\nrun 1.2\nshow SelectCarDlg\nclick SelectCarBtn/Right\nrun 1.2\nclick SelectCarBtn/Right\nrun 1.2\nshow SelectCarDlg/MotoName\nclick SelectCarDlg/Back\nshow Main/play\n");
            // Because After takes the last echo, first holds the dialog as shown after the Left
            // click, not the opening one.
            string first = PlayerSession.After(output, "show SelectCarDlg");
            // Contains on the whole output matches the opening show: Horse is owned, priced 0, and
            // Play is offered.
            Assert.Contains("Gold \"500\"\n  MotoName \"Horse\"\n  Price \"0\"\n  Attributes\n    Horse", output);
            Assert.Contains("  Play\n", output);
            // A locked moto shows its lock, its price and Buy in place of Play.
            Assert.Contains("MotoName \"Rhinoceros\"\n  Lock \"LOCKED\"\n  PriceContainer \"BUY FOR\"\n  Price \"80000\"", first);
            Assert.Contains("  Buy\n", first);
            Assert.DoesNotContain("  Play\n", first);
            Assert.Contains("MotoName \"Smilodon\"", PlayerSession.After(output, "show SelectCarDlg/MotoName"));
            Assert.Contains("Play", PlayerSession.After(output, "show Main/play"));
        }
    }

    [Fact]
    public void BuyingWithEnoughGoldUnlocksAndSelects()
    {
        using (var s = new PlayerSession())
        {
            // Seeds 6000 gold so that the purchase can succeed.
            System.IO.File.WriteAllText(s.Prefs, "{\"com.selvivan.DeathMoto3D.gold\": 6000}");
            string output = s.Run(PlayerSession.ToSelection + "click SelectCarBtn/Right\nrun 1.2\nclick SelectCarDlg/Buy\nshow SelectCarDlg\n");
            // 6000 minus Smilodon's 5000 price leaves 1000, and the bought moto now offers Play.
            Assert.Contains("Gold \"1000\"\n  MotoName \"Smilodon\"\n  Price \"5000\"", PlayerSession.After(output, "show SelectCarDlg"));
            Assert.Contains("  Play\n", PlayerSession.After(output, "show SelectCarDlg"));
            // The unlock and selection values are read from the saved file, so the purchase
            // outlives the process.
            Assert.Contains("\"com.selvivan.DeathMoto3D.unlockCar\": 3", s.SavedPrefs);
            Assert.Contains("\"com.selvivan.DeathMoto3D.selectCar\": 1", s.SavedPrefs);
        }
    }

    [Fact]
    public void BuyingWithoutGoldOffersARewardVideo()
    {
        using (var s = new PlayerSession())
        {
            // With 500 gold, Smilodon's 5000 can't be paid, so Buy opens NotEnoughGoldDlg. No must
            // close it without an ad, and Yes must show a reward ad worth 300.
            string output = s.Run(PlayerSession.ToSelection + "click SelectCarBtn/Right\nrun 1.2\nclick SelectCarDlg/Buy\nrun 0.5\nshow /MenuUI/PopupUI\nclick NotEnoughGoldDlg/No\nrun 0.5\nclick SelectCarDlg/Buy\nrun 0.5\nclick NotEnoughGoldDlg/Yes\nrun 0.5\nshow SelectCarDlg/Gold\n");
            Assert.Contains("NotEnoughGoldDlg\n    Yes\n    No", PlayerSession.After(output, "show /MenuUI/PopupUI"));
            Assert.DoesNotContain("ShowRewardAd", PlayerSession.After(output, "click NotEnoughGoldDlg/No"));
            Assert.Contains("[RiseSdk] ShowRewardAd(300)", PlayerSession.After(output, "click NotEnoughGoldDlg/Yes"));
            // 500 plus the 300 reward gives 800, both on screen and in the saved file.
            Assert.Contains("Gold \"800\"", PlayerSession.After(output, "show SelectCarDlg/Gold"));
            Assert.Contains("\"com.selvivan.DeathMoto3D.gold\": 800", s.SavedPrefs);
        }
    }

    [Fact]
    public void FreeCoinAddsTheRewardAndBoxShowsAnAd()
    {
        using (var s = new PlayerSession())
        {
            // Together FreeCoin and Box take the starting 500 to 800, and Box shows an ad.
            string output = s.Run(PlayerSession.ToSelection + "click SelectCarDlg/FreeCoin\nclick SelectCarDlg/Box\nshow SelectCarDlg/Gold\n");
            Assert.Contains("Gold \"800\"", PlayerSession.After(output, "show SelectCarDlg/Gold"));
            Assert.Contains("[RiseSdk] ShowAd(\"custom\")", output);
            Assert.Contains("\"com.selvivan.DeathMoto3D.gold\": 800", s.SavedPrefs);
        }
    }

    [Fact]
    public void PlayLoadsTheGameWithTheSelectedMoto()
    {
        using (var s = new PlayerSession())
        {
            // The loading slider starts at 0 and reads 0.45 after 0.1 s; After's last echo picks
            // the second show.
            string output = s.Run(PlayerSession.ToSelection + "click SelectCarDlg/Play\nshow /MenuUI/PopupUI/Loading\nrun 0.1\nshow /MenuUI/PopupUI/Loading\nrun 1\nshow MyMoto/Shadow\n");
            Assert.Contains("Progress [slider 0.00]", output);
            Assert.Contains("Progress [slider 0.45]", PlayerSession.After(output, "show /MenuUI/PopupUI/Loading"));
            Assert.Contains("Shadow", PlayerSession.After(output, "show MyMoto/Shadow"));
            // A fresh Run goes through ToGame, which waits 4 s after Play, then shows the player's
            // moto with its parts.
            Assert.Contains("Headstock", output = s.Run(PlayerSession.ToGame + "show MyMoto\n"));
        }
    }
}
