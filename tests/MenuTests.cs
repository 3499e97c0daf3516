using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-ins' scene and PlayerPrefs are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test opens the menu scene as example/ does, from empty PlayerPrefs, and reads what the stand-ins print.
public class MenuTests
{
    /// <summary>
    /// Listing prefixes: Play and Amazon get Lite, AdSupported or nothing appended, and Web gets
    /// Lite or nothing, depending on the edition prefs.
    /// </summary>
    const string Play = "market://details?id=com.example.roadrunnerFinal";
    const string Amazon = "http://www.amazon.com/gp/mas/dl/android?p=com.example.roadrunnerFinal";
    const string Web = "https://play.google.com/store/apps/details?id=com.example.roadrunnerFinal";

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own writer. Console.SetOut
    /// is process-wide, though, which is another reason the tests must run one at a time.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public MenuTests()
    {
        Console.SetOut(output);
    }

    /// <summary>
    /// PlayerPrefs are cleared before SetPrefs so one case's values cannot leak into the next.
    /// Output is cleared after SetPrefs and before Program.Open, so the writer keeps only what the
    /// menu's Start prints, such as the music Play line.
    /// </summary>
    menu Open(params string[] prefs)
    {
        PlayerPrefs.DeleteAll();
        Program.SetPrefs(prefs);
        output.GetStringBuilder().Clear();
        return Program.Open();
    }

    /// <summary>
    /// Returns only what this one frame printed, trimmed, with line endings made \n so expected
    /// strings can join lines with \n on any platform; an empty string means nothing was printed.
    /// </summary>
    string Tap(menu script, string name)
    {
        output.GetStringBuilder().Clear();
        Program.Frame(script, name);
        return output.ToString().Trim().ReplaceLineEndings("\n");
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Throws if the object, its renderer or its texture is missing, which fails the test.
    /// </summary>
    static string Texture(string name) => Find(name).renderer.material.mainTexture.name;

    [Fact]
    public void Opens_in_french_at_the_odd_textures_and_in_english_at_the_even_ones_for_any_other_language()
    {
        // LocalTextures holds the buttons in pairs, English at the even index and French at the
        // next. For example, Trophees is buttons[4] and english[4] is 12, so in French it expects
        // LocalTextures[13].
        string[] buttons = { "Jouer", "Boutique", "Credits", "Quit", "Trophees", "BoutonRateNo", "ButonRateYes", "Unlock", "Langue" };
        int[] english = { 0, 2, 4, 6, 12, 14, 16, 18, 20 };
        // odd is 1 for Langue 0 (French) and 0 for Langue 2, which stands for any other language.
        foreach (var (langue, odd, text) in new[] { ("0", 1, "Auriez vous la"), ("2", 0, "Would you please") })
        {
            Open("PPREF_Langue=" + langue);
            for (int i = 0; i < buttons.Length; i++)
                Assert.Equal("LocalTextures[" + (english[i] + odd) + "]", Texture(buttons[i]));
            Assert.StartsWith(text, Find("rateText").GetComponent<TextMesh>().text);
        }
    }

    [Fact]
    public void Lite_edition_shows_its_banner_the_full_one_hides_unlock_and_heyzap_hides_while_off()
    {
        // Demo=1 is the lite edition: the banner moves from 170, where Open leaves it, down to 31,
        // and Unlock stays shown.
        Open("PPREF_Demo=1");
        Assert.Equal(31, Find("LiteVersion").transform.position.y);
        Assert.True(Find("Unlock").renderer.enabled);
        // With Demo=0, the unset heyzap pref reads 0, so Heyzap is hidden and moved to x 1000 like
        // Unlock.
        Open("PPREF_Demo=0");
        Assert.Equal(170, Find("LiteVersion").transform.position.y);
        Assert.False(Find("Unlock").renderer.enabled);
        Assert.Equal(1000, Find("Unlock").transform.position.x);
        Assert.False(Find("Heyzap").renderer.enabled);
        Assert.Equal(1000, Find("Heyzap").transform.position.x);
        // Demo is unset here and reads 0, the full edition; heyzap=1 alone keeps Heyzap shown at x
        // 0.
        Open("PPREF_heyzap=1");
        Assert.True(Find("Heyzap").renderer.enabled);
        Assert.Equal(0, Find("Heyzap").transform.position.x);
    }

    [Fact]
    public void Shows_the_saved_car_under_decors_at_its_scale_and_hides_the_loader()
    {
        // Car 0 expects scale 0.75, cars 2 and 5 expect 0.5. CarSpeed is set to 3.5 so the test
        // can check that opening the menu resets it to 0.
        foreach (var (car, scale) in new[] { (0, 0.75f), (2, 0.5f), (5, 0.5f) })
        {
            Open("PPREF_CarPlayer=" + car, "PPREF_CarSpeed=3.5");
            Transform voiture = Find("voiture").transform;
            Assert.Equal(new Vector3(5, 25, -22.5f), voiture.position);
            Assert.Equal(new Vector3(scale, scale, scale), voiture.localScale);
            Assert.Same(Find("Decors").transform, voiture.parent);
            Assert.Equal(0, PlayerPrefs.GetFloat("PPREF_CarSpeed"));
        }
        // Checked on the last scene opened, the one for car 5.
        Assert.Equal("Loaders[0]", Texture("Loader"));
        Assert.False(Find("Loader").renderer.enabled);
        Assert.Equal(-90, Find("Loader").transform.position.z);
    }

    [Fact]
    public void Rating_window_comes_after_more_than_ten_plays_until_answered()
    {
        // Ten plays keep the window up at 170, and so does an earlier answer; only eleven
        // unanswered plays bring it down to -23.
        Open("PPREF_TotalPlayed=10");
        Assert.Equal(170, Find("HUD_WindowPause").transform.position.y);
        Open("PPREF_TotalPlayed=11", "RateChoose=1");
        Assert.Equal(170, Find("HUD_WindowPause").transform.position.y);
        Open("PPREF_TotalPlayed=11");
        Assert.Equal(-23, Find("HUD_WindowPause").transform.position.y);
    }

    [Fact]
    public void Rating_answers_close_the_window_and_yes_opens_the_listing_of_the_edition()
    {
        // Each case is the answer tapped, space-separated prefs and the expected print. A missing
        // Demo reads 0, so SHOWADDS=1 alone gives Lite, while Demo=0 alone gives AdSupported.
        var cases = new[]
        {
            ("BoutonRateNo", "PPREF_Demo=1", ""),
            ("ButonRateYes", "PPREF_Demo=1", "Application.OpenURL(" + Play + "Lite)"),
            ("ButonRateYes", "PPREFS_SHOWADDS=1", "Application.OpenURL(" + Play + "Lite)"),
            ("ButonRateYes", "PPREF_Demo=0", "Application.OpenURL(" + Play + "AdSupported)"),
            ("ButonRateYes", "PPREF_Demo=2", "Application.OpenURL(" + Play + ")"),
            ("ButonRateYes", "PPREF_Amazon=1 PPREFS_SHOWADDS=1", "Application.OpenURL(" + Amazon + "Lite)"),
            ("ButonRateYes", "PPREF_Amazon=1 PPREF_Demo=0", "Application.OpenURL(" + Amazon + ")"),
        };
        foreach (var (answer, prefs, printed) in cases)
        {
            // TotalPlayed=11 is joined in so the window is open, then the string is split on
            // spaces into KEY=VALUE arguments.
            menu script = Open(("PPREF_TotalPlayed=11 " + prefs).Split(' '));
            Assert.Equal(printed, Tap(script, answer));
            Assert.Equal(1, PlayerPrefs.GetInt("RateChoose"));
            Assert.Equal(170, Find("HUD_WindowPause").transform.position.y);
        }
    }

    [Fact]
    public void Play_loads_the_run_scene_behind_the_loader()
    {
        menu script = Open();
        // Held before the tap: LoadLevel clears the scene list, so Find would return null
        // afterwards, but the held object still reads its position.
        GameObject boutons = Find("Boutons");
        // Play uses effetsSon[1] and shows the loader, while the other screens use effetsSon[0]
        // and leave it hidden.
        Assert.Equal("AudioSource.PlayOneShot(effetsSon[1]) on effectSound\n"
            + "Application.LoadLevel(scene_mainRun)", Tap(script, "Jouer"));
        Assert.Equal(1000, boutons.transform.position.x);
        Assert.True(script.Loader.renderer.enabled);
    }

    [Fact]
    public void Other_screens_load_their_scene_with_the_buttons_moved_away()
    {
        foreach (var (button, scene) in new[] { ("Boutique", "scene_boutique"), ("Trophees", "scene_achievments"),
            ("Options", "scene_options"), ("Credits", "scene_credits") })
        {
            menu script = Open();
            GameObject boutons = Find("Boutons");
            Assert.Equal("AudioSource.PlayOneShot(effetsSon[0]) on effectSound\n"
                + "Application.LoadLevel(" + scene + ")", Tap(script, button));
            Assert.Equal(1000, boutons.transform.position.x);
            Assert.False(script.Loader.renderer.enabled);
        }
    }

    [Fact]
    public void Buy_and_unlock_open_the_full_game_on_google_play_or_amazon()
    {
        // Covers four combinations, Amazon 0 or 1 times iconBuy or Unlock; Demo=1 keeps Unlock
        // shown.
        foreach (var (amazon, url) in new[] { ("0", Play), ("1", Amazon) })
            foreach (string button in new[] { "iconBuy", "Unlock" })
                Assert.Equal("Application.OpenURL(" + url + ")", Tap(Open("PPREF_Demo=1", "PPREF_Amazon=" + amazon), button));
    }

    [Fact]
    public void Rate_opens_the_store_page_of_the_edition()
    {
        // Unlike the rating window's Yes, Rate uses the Web prefix for the non-Amazon editions.
        var cases = new[]
        {
            ("PPREF_Demo=1", Web + "Lite"),
            ("PPREFS_SHOWADDS=1", Web),
            ("PPREF_Amazon=1 PPREFS_SHOWADDS=1", Amazon + "Lite"),
            ("PPREF_Amazon=1", Amazon),
        };
        foreach (var (prefs, url) in cases)
            Assert.Equal("Application.OpenURL(" + url + ")", Tap(Open(prefs.Split(' ')), "Rate"));
    }

    [Fact]
    public void Heyzap_checks_in_with_the_high_score_or_the_plain_invitation()
    {
        // With no high score saved the plain invitation is sent; a score of 4200 is written into
        // the message.
        Assert.Equal("HeyzapLib.checkin(Play Road Runner with me !)", Tap(Open("PPREF_heyzap=1"), "Heyzap"));
        Assert.Equal("HeyzapLib.checkin(Come play Road Runner and beat my highscore! I scored 4200)",
            Tap(Open("PPREF_heyzap=1", "PPREF_TotalHighScore=4200"), "Heyzap"));
    }

    [Fact]
    public void Langue_toggles_the_language_and_reloads_the_menu()
    {
        // Langue toggles 0 to 1 and 1 to 0, and any other value, such as 7, goes to 0.
        foreach (var (from, to) in new[] { (0, 1), (1, 0), (7, 0) })
        {
            Assert.Equal("Application.LoadLevel(scene_menu)", Tap(Open("PPREF_Langue=" + from), "Langue"));
            Assert.Equal(to, PlayerPrefs.GetInt("PPREF_Langue"));
        }
    }

    [Fact]
    public void The_example_reopens_the_menu_in_the_other_language_and_the_back_key_quits()
    {
        PlayerPrefs.DeleteAll();
        // Langue reloads scene_menu, which empties the scene, so Run opens it again. Escape then
        // quits and sets isPlaying false, so Run returns before the Jouer line is played.
        Program.Run(new string[0], new StringReader("Langue\nEscape\nJouer\n"));
        string[] screens = output.ToString().Split("Application.LoadLevel(scene_menu)");
        Assert.Contains("Jouer at (0, 0, 0), shown LocalTextures[1]", screens[0]);
        Assert.Contains("Jouer at (0, 0, 0), shown LocalTextures[0]", screens[1]);
        // Application.Quit is the last line because the Jouer frame never runs.
        Assert.EndsWith("Application.Quit()" + Environment.NewLine, screens[1]);
    }

    [Fact]
    public void Starts_the_music_at_two_thirds_and_shows_the_muted_icon_only_when_both_volumes_are_zero()
    {
        // From empty prefs both volumes read 0, so the muted icon LocalTextures[8] shows.
        Open();
        Assert.Equal("LocalTextures[8]", Texture("sound"));
        menu script = Open("PPREF_SoundVolume=0.0", "PPREF_MusicVolume=0.75");
        Assert.Equal("AudioSource.Play() on effectMusic", output.ToString().Trim());
        Assert.Equal("LocalTextures[9]", Texture("sound"));
        Assert.Equal(0, script.effectSound.volume);
        // The music source plays at two thirds of its pref: 0.75 gives 0.5.
        Assert.Equal(0.5f, script.effectMusic.volume);
    }

    [Fact]
    public void Sound_mutes_when_both_volumes_are_on_and_else_sets_both_to_a_quarter()
    {
        // When both volumes are on, a tap mutes both prefs and sources and shows icon 8. With only
        // sound on at 0.5, both prefs become 0.25 and the music source gets 0.25 / 1.5.
        menu script = Open("PPREF_SoundVolume=0.5", "PPREF_MusicVolume=0.5");
        Tap(script, "sound");
        Assert.Equal((0f, 0f), (PlayerPrefs.GetFloat("PPREF_SoundVolume"), PlayerPrefs.GetFloat("PPREF_MusicVolume")));
        Assert.Equal((0f, 0f), (script.effectSound.volume, script.effectMusic.volume));
        Assert.Equal("LocalTextures[8]", Texture("sound"));
        script = Open("PPREF_SoundVolume=0.5");
        Tap(script, "sound");
        Assert.Equal((0.25f, 0.25f), (PlayerPrefs.GetFloat("PPREF_SoundVolume"), PlayerPrefs.GetFloat("PPREF_MusicVolume")));
        Assert.Equal((0.25f, 0.25f / 1.5f), (script.effectSound.volume, script.effectMusic.volume));
        Assert.Equal("LocalTextures[9]", Texture("sound"));
    }

    [Fact]
    public void Quit_button_and_the_back_key_quit()
    {
        menu script = Open();
        GameObject boutons = Find("Boutons");
        // Quit plays effetsSon[0] and moves the buttons away before quitting, while the held back
        // key quits without a sound.
        Assert.Equal("AudioSource.PlayOneShot(effetsSon[0]) on effectSound\nApplication.Quit()", Tap(script, "Quit"));
        Assert.Equal(1000, boutons.transform.position.x);
        Assert.Equal("Application.Quit()", Tap(Open(), "Escape"));
    }

    [Fact]
    public void A_tap_on_anything_else_does_nothing()
    {
        // The rating window is open here. Decors has no handler, and "nothing" names no object, so
        // the tap carries a null pickObject. Neither tap may answer the window or move the
        // buttons.
        menu script = Open("PPREF_TotalPlayed=11");
        foreach (string name in new[] { "Decors", "nothing" })
            Assert.Equal("", Tap(script, name));
        Assert.Equal(0, PlayerPrefs.GetInt("RateChoose"));
        Assert.Equal(-23, Find("HUD_WindowPause").transform.position.y);
        Assert.Equal(0, Find("Boutons").transform.position.x);
    }
}
