/*
 * Plays whole jobs of the game through a PlayerSession, one script per test. A script is a list of
 * commands: click, run for some seconds, show an object, touch, swipe, tilt, press, slide or type.
 * Each script starts from the ToSelection, ToGame or FirstRun prefix. The tests then look in the
 * printed output for UI values and for the [audio] and [RiseSdk] lines. Most checks read the text
 * that After takes from a given command onward, so a value is tied to the moment it was shown.
 * Regular expressions allow for the frames a timed step may gain or lose.
 */
using Xunit;
using static PlayerSession;

public class GameJobsTests
{
    [Fact]
    public void ARunStartsWithACountdownMusicAndABanner()
    {
        using (var s = new PlayerSession())
        {
            // Half a second after Play, the countdown reads 3. After 3.5 s more the run has begun:
            // the music has started, and a banner is requested at position 4.
            string output = s.Run(ToSelection + "click SelectCarDlg/Play\nrun 0.5\nshow /GameUI/GameDlg\nrun 3.5\nshow /GameUI/Title\nshow /GameUI/TimeLeft\n");
            Assert.Contains("CountDown\n    3 \"3\"", After(output, "show /GameUI/GameDlg"));
            Assert.Contains("[audio] GameBG1 plays at volume 0.50, looping\n[audio] GameStart plays at volume 0.50", output);
            Assert.Contains("[RiseSdk] ShowBanner(4)", After(output, "run 3.5"));
            Assert.Contains("Distance \"0.00KM\"\n  Gold \"0\"", After(output, "show /GameUI/Title"));
            // The slider may read 1.00 or 0.99, and the seconds left 44 or 45, depending on how
            // much of the first frame's time was already spent.
            Assert.Matches("TimeLeft \\[slider (1\\.00|0\\.99)\\]\n  TimeLeftNum \"4[45]\\.", After(output, "show /GameUI/TimeLeft"));
        }
    }

    [Fact]
    public void TheDriveGuidePausesTheFirstRunUntilASwipeUp()
    {
        using (var s = new PlayerSession())
        {
            // The guide holds the run still, so Distance reads 0.00KM before the swipe and has
            // moved after it.
            string output = s.Run(ToGame + "run 2\nshow /GameUI/Title/Distance\nshow Guide\nswipe up\nrun 2\nshow /GameUI/Title/Distance\n");
            Assert.Contains("Jump \"Swipe up to jump\"", After(output, "show Guide"));
            Assert.Contains("Distance \"0.00KM\"", output);
            Assert.DoesNotContain("0.00KM", After(output, "show /GameUI/Title/Distance"));
            // A second run in the same session starts without the guide, so show finds no active
            // Guide.
            Assert.Contains("can't: no active object Guide", s.Run(ToGame + "show Guide\n"));
        }
    }

    [Fact]
    public void TouchSpeedsUpToTheMaximumAndSpeedDownBrakes()
    {
        using (var s = new PlayerSession())
        {
            // The dashboard shows the minimum speed of 20 after 3 s. Four seconds of touch bring
            // it to the maximum of 40. After letting go and braking with SpeedDown for 3 s, it is
            // back at 20.
            string output = s.Run(FirstRun + "run 3\nshow MyMoto/Headstock/Dashboard/Display\ntouch\nrun 4\nshow MyMoto/Headstock/Dashboard/Display\nuntouch\npress SpeedDown\nrun 3\nshow MyMoto/Headstock/Dashboard/Display\n", 2);
            Assert.Contains("Display \"20\"", output);
            Assert.Contains("Display \"40\"", After(output, "run 4"));
            Assert.Contains("Display \"20\"", After(output, "run 3"));
        }
    }

    [Fact]
    public void SteeringIntoItemsPicksThemUp()
    {
        using (var s = new PlayerSession())
        {
            // Steering right for half a second at 21.5 s picks up items. The test checks for the
            // gold sound, for both shield and magnet effects on the moto, and for a gold count
            // from 100 to 190. By 4.8 s later the shield effect is gone, and no collision sound
            // was played.
            string output = s.Run(FirstRun + "run 21.5\npress Right\nrun 0.5\nrelease Right\nrun 5\nshow MyMoto/FX\nshow /GameUI/Title/Gold\nrun 4.8\nshow MyMoto\n", 3);
            Assert.Contains("[audio] get_gold plays", output);
            Assert.Matches("ShieldStay\n(.*\n)*  MagnetStay", After(output, "show MyMoto/FX"));
            Assert.Matches("Gold \"1[0-9]0\"", After(output, "show /GameUI/Title/Gold"));
            Assert.DoesNotContain("ShieldStay", After(output, "show MyMoto"));
            Assert.DoesNotContain("[audio] collision", output);
        }
    }

    [Fact]
    public void RunningIntoARiderCrashesAndOffersToWatchAnAd()
    {
        using (var s = new PlayerSession())
        {
            // A short tilt moves the moto into a rider's path and it crashes. The test answers Yes
            // to the ad offer, which plays reward video 300. It then compares Distance between two
            // shows 2 s apart to prove the run goes on.
            string output = s.Run(FirstRun + "tilt 0.3\nrun 0.3\ntilt 0\nrun 30\nshow /GameUI/GameDlg\nclick WatchAdDlg/Yes\nrun 2\nshow /GameUI/Title/Distance\nrun 2\nshow /GameUI/Title/Distance\n", 1);
            Assert.Contains("[audio] collision plays", output);
            Assert.Contains("WatchAdDlg\n    Yes\n    No", After(output, "show /GameUI/GameDlg"));
            Assert.Contains("[RiseSdk] ShowRewardAd(300)", output);
            // This cuts the output at the last Distance show and takes the earlier reading from
            // what remains. The earlier reading must then differ from the later one.
            string before = After(output.Substring(0, output.LastIndexOf("> show /GameUI/Title/Distance")), "show /GameUI/Title/Distance");
            Assert.Contains("Distance \"", before);
            Assert.NotEqual(before, After(output, "show /GameUI/Title/Distance"));
        }
    }

    [Fact]
    public void ReachingAGoalRefillsTheTimeAndTwoGoalsStartTheSpecialMode()
    {
        using (var s = new PlayerSession())
        {
            // Holding touch for 24 s puts the next goal at 9xx. Reaching the second goal starts
            // the special mode's 15.00 s timer, which 6 s later has run down to between 0 and
            // 14.99.
            string output = s.Run(FirstRun + "touch\nrun 24\nshow /GameUI/DistanceToGo\nrun 26\nshow /GameUI/RewardTime\nrun 6\nshow /GameUI/RewardTime\n");
            Assert.Contains("DistanceToGoNum \"9", After(output, "show /GameUI/DistanceToGo"));
            Assert.Contains("RewardTime \"SPECIAL\"\n  RewardTimeNum \"15.00\"", output);
            Assert.Matches("RewardTimeNum \"([0-9]|1[0-4])\\.[0-9]{2}\"", After(output, "show /GameUI/RewardTime"));
        }
    }

    [Fact]
    public void TimeOutStopsTheRunAndNoEndsIt()
    {
        using (var s = new PlayerSession())
        {
            // Without touch, 86.1 s exhausts the time. Answering No ends the run with a score of
            // 1700, no gold and a best of 0, since no earlier score was on record.
            string output = s.Run(FirstRun + "run 86.1\nshow /GameUI/TimeOut\nrun 3\nclick WatchAdDlg/No\nrun 0.5\nshow DlgOver/Panel/Result\n", 3);
            Assert.Contains("TimeOut \"TIME OUT\"", After(output, "show /GameUI/TimeOut"));
            Assert.Contains("HighScore \"0\"\n  Score \"1700\"\n  Gold \"0\"", After(output, "show DlgOver/Panel/Result"));
        }
    }

    [Fact]
    public void GameOverSubmitsTheNameAndGoesBackToTheMenu()
    {
        using (var s = new PlayerSession())
        {
            // A run ends and the name Zed is submitted. The test opens and leaves options, and the
            // high score then reads 1700. Back on the menu, the rank list's first row holds Zed
            // with 1700.
            string output = s.Run(FirstRun + "run 100\nclick WatchAdDlg/No\nrun 0.5\ntype NameInput Zed\nclick DlgOver/Panel/Submit\nclick DlgOver/Panel/Option\nshow OptionDlg/Back\nclick OptionDlg/Back\nrun 0.5\nshow DlgOver/Panel/Result/HighScore\nclick DlgOver/Panel/Menu\nrun 1\nclick Main/rank/Rank\nshow RankDlg/Row1\n", 3);
            Assert.Contains("Back", After(output, "show OptionDlg/Back"));
            Assert.Contains("HighScore \"1700\"", After(output, "show DlgOver/Panel/Result/HighScore"));
            Assert.Contains("namefield \"Zed\"\n  score \"1700\"", After(output, "show RankDlg/Row1"));
        }
    }

    [Fact]
    public void PauseResumesRestartsAndGoesToTheMenu()
    {
        using (var s = new PlayerSession())
        {
            // Pausing shows the "pause" ad, and the time shown during the pause has to be passed
            // while paused. The test then visits Option and More, resumes, pauses again and
            // restarts, which brings the countdown back. A final pause and Menu return to the main
            // screen's Play button.
            string output = s.Run(FirstRun + "run 2\nclick /GameUI/Pause\nshow /GameUI/GameDlg/DlgPause/Resume\nrun 1\nshow /GameUI/Title/Distance\nclick DlgPause/Option\nclick OptionDlg/Back\nclick DlgPause/More\nclick DlgPause/Resume\nrun 1\nclick /GameUI/Pause\nclick DlgPause/Restart\nshow /GameUI/GameDlg\nrun 5\nclick /GameUI/Pause\nclick DlgPause/Menu\nrun 1\nshow Main/play\n", 2);
            Assert.Contains("[RiseSdk] ShowAd(\"pause\")", output);
            Assert.Contains("Resume", After(output, "show /GameUI/GameDlg/DlgPause/Resume"));
            Assert.Contains("[RiseSdk] ShowMore", After(output, "click DlgPause/More"));
            Assert.Contains("CountDown", After(output, "show /GameUI/GameDlg"));
            Assert.Contains("Play", After(output, "show Main/play"));
        }
    }

    [Fact]
    public void TheSoundVolumeOptionReachesTheMotosSounds()
    {
        using (var s = new PlayerSession())
        {
            // The horse's engine loop starts at volume 0.50. After the sound slider is set to 0.9
            // and the run resumes, the loop plays at 0.90.
            string output = s.Run(FirstRun + "run 1\nclick /GameUI/Pause\nclick DlgPause/Option\nslide OptionDlg/Sound 0.9\nclick OptionDlg/Back\nclick DlgPause/Resume\nrun 1\n", 2);
            Assert.Contains("[audio] horse_run plays at volume 0.50, looping", output);
            Assert.Contains("[audio] horse_run plays at volume 0.90, looping", After(output, "click DlgPause/Resume"));
        }
    }
}
