/*
 * Runs the main menu. Start reads saved PlayerPrefs settings (store choice, demo and ads flags,
 * language, volumes), picks a random loader texture, spawns the saved car, hides or moves buttons,
 * and swaps button textures for the chosen language. Start also registers this object with
 * EasyTouch, so taps reach On_SimpleTap. That handler switches on the tapped object's name to open
 * store pages, close the rating window, load other scenes, or toggle language and sound. The tap
 * handler relies on the flags and volumes that Start loads into fields, and Function_Element is a
 * scratch reference that each lookup overwrites.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class menu : MonoBehaviour
{
    /// <summary>
    /// On_SimpleTap only checks this for null: if it is unassigned, every tap is ignored.
    /// </summary>
    public Camera GO_CameraCam;
    /// <summary>
    /// Its texture is picked at random from Loaders. Start hides it, and only the Jouer tap shows
    /// it again before loading the run scene.
    /// </summary>
    public GameObject Loader;

    /// <summary>
    /// A value of 0 selects the odd-indexed textures and the French rating text. Any other value
    /// selects the even-indexed textures and the English text.
    /// </summary>
    public int PPREF_Langue;

    public float PPREF_SoundVolume;
    public float PPREF_MusicVolume;
    /// <summary>
    /// A value of 1 shows the lite-version element. Any other value hides the Unlock button.
    /// </summary>
    public int PPREF_Demo;
    public int PPREFS_SHOWADDS;
    /// <summary>
    /// A value of 0 sends store links to Google Play. Any other value sends them to Amazon.
    /// </summary>
    public int PPREF_Amazon;

    /// <summary>
    /// The entries pair up as index 2k for the non-zero language and 2k+1 for language 0. Indices 8
    /// and 9 are the muted and unmuted sound icons. Start reads up to index 21, so at least 22
    /// entries are needed.
    /// </summary>
    public Texture[] LocalTextures;

    /// <summary>
    /// A scratch reference reused for each GameObject.Find. After any call it only holds the last
    /// object looked up.
    /// </summary>
    public GameObject Function_Element;

    public AudioSource effectSound;
    public AudioSource effectMusic;
    /// <summary>
    /// Index 1 plays for the Jouer button and index 0 for the other menu buttons, so at least two
    /// clips are needed.
    /// </summary>
    public AudioClip[] effetsSon;

    /// <summary>
    /// Indexed by the saved PPREF_CarPlayer value. A saved index outside this array throws in
    /// afficheGoodCar.
    /// </summary>
    public GameObject[] cars;

    public Texture[] Loaders;

    public virtual void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install behaves as Play
        // store, non-demo, French, with no rating prompt.
        PPREF_Amazon = PlayerPrefs.GetInt("PPREF_Amazon");

        // Keeps the device screen awake while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Random.value can return exactly 1, so the floor can equal Loaders.Length: the remainder
        // brings that back to the first loader. An empty Loaders array always fails here.
        float loaderPicker = Mathf.Floor(Random.value * Loaders.Length) % Loaders.Length;
        Loader.renderer.material.mainTexture = Loaders[(int)loaderPicker];

        afficheGoodCar();

        // The saved car speed is reset to 0 every time the menu starts.
        PlayerPrefs.SetFloat("PPREF_CarSpeed", 0);

        PPREF_Demo = PlayerPrefs.GetInt("PPREF_Demo");
        // In demo mode the LiteVersion element is moved to y 31. Otherwise the Unlock button's
        // renderer is turned off and it is moved to x 1000.
        if (PPREF_Demo == 1)
        {
            Function_Element = GameObject.Find("LiteVersion");
            Vector3 position_element = Function_Element.transform.position;
            position_element.y = 31;
            Function_Element.transform.position = position_element;
        }
        else
        {
            Function_Element = GameObject.Find("Unlock");
            Function_Element.renderer.enabled = false;
            // 1000 is used throughout this file as an off-screen x position.
            Vector3 position_element = Function_Element.transform.position;
            position_element.x = 1000;
            Function_Element.transform.position = position_element;
        }

        PPREFS_SHOWADDS = PlayerPrefs.GetInt("PPREFS_SHOWADDS");

        int PPREF_heyzap = PlayerPrefs.GetInt("PPREF_heyzap");
        // The Heyzap button is hidden when the flag is 0, which is also the result when the key
        // has never been saved.
        if (PPREF_heyzap == 0)
        {
            Function_Element = GameObject.Find("Heyzap");
            Function_Element.renderer.enabled = false;
            Vector3 position_element = Function_Element.transform.position;
            position_element.x = 1000;
            Function_Element.transform.position = position_element;
        }

        int PPREF_Rate = PlayerPrefs.GetInt("RateChoose");
        int PPREF_TotalPlayed = PlayerPrefs.GetInt("PPREF_TotalPlayed");
        // Worked example: with RateChoose 0 and 11 games played, the rating window slides to y
        // -23. With 10 games played it stays put. Either answer button stores RateChoose 1, so the
        // window does not come back.
        if (PPREF_Rate == 0 && PPREF_TotalPlayed > 10)
        {
            Function_Element = GameObject.Find("HUD_WindowPause");
            iTween.MoveTo(Function_Element, iTween.Hash("y", -23, "time", 1, "easeType", "easeOutBack"));
        }

        // Sends EasyTouch gestures to this object, which is how On_SimpleTap gets called.
        EasyTouch.SetOtherReceiverObject(gameObject);

        // The loader stays hidden and is set to z -90 until the Jouer tap enables it.
        Loader.renderer.enabled = false;
        Vector3 position_Loader = Loader.transform.position;
        position_Loader.z = -90;
        Loader.transform.position = position_Loader;

        PPREF_Langue = PlayerPrefs.GetInt("PPREF_Langue");

        TextMesh textmesh = null;
        Function_Element = GameObject.Find("rateText");
        // The rating TextMesh is fetched once before the language branch, because both branches
        // write its text.
        textmesh = (TextMesh)Function_Element.GetComponent(typeof(TextMesh));

        if (PPREF_Langue == 0)
        {
            Function_Element = GameObject.Find("Jouer");
            Function_Element.renderer.material.mainTexture = LocalTextures[1];

            Function_Element = GameObject.Find("Boutique");
            Function_Element.renderer.material.mainTexture = LocalTextures[3];

            Function_Element = GameObject.Find("Credits");
            Function_Element.renderer.material.mainTexture = LocalTextures[5];

            Function_Element = GameObject.Find("Quit");
            Function_Element.renderer.material.mainTexture = LocalTextures[7];

            Function_Element = GameObject.Find("BoutonRateNo");
            Function_Element.renderer.material.mainTexture = LocalTextures[15];

            Function_Element = GameObject.Find("ButonRateYes");
            Function_Element.renderer.material.mainTexture = LocalTextures[17];

            Function_Element = GameObject.Find("Trophees");
            Function_Element.renderer.material.mainTexture = LocalTextures[13];

            Function_Element = GameObject.Find("Unlock");
            // Unlock gets its localized texture here even when the demo check above has hidden it.
            Function_Element.renderer.material.mainTexture = LocalTextures[19];

            textmesh.text = "Auriez vous la\r\n gentillesse\r\nde noter RoadRunner\r\n sur le play store ?";

            Function_Element = GameObject.Find("Langue");
            Function_Element.renderer.material.mainTexture = LocalTextures[21];
        }
        else
        {
            Function_Element = GameObject.Find("Jouer");
            Function_Element.renderer.material.mainTexture = LocalTextures[0];

            Function_Element = GameObject.Find("Boutique");
            Function_Element.renderer.material.mainTexture = LocalTextures[2];

            Function_Element = GameObject.Find("Credits");
            Function_Element.renderer.material.mainTexture = LocalTextures[4];

            Function_Element = GameObject.Find("Quit");
            Function_Element.renderer.material.mainTexture = LocalTextures[6];

            Function_Element = GameObject.Find("BoutonRateNo");
            Function_Element.renderer.material.mainTexture = LocalTextures[14];

            Function_Element = GameObject.Find("ButonRateYes");
            Function_Element.renderer.material.mainTexture = LocalTextures[16];

            Function_Element = GameObject.Find("Trophees");
            Function_Element.renderer.material.mainTexture = LocalTextures[12];

            Function_Element = GameObject.Find("Unlock");
            Function_Element.renderer.material.mainTexture = LocalTextures[18];

            Function_Element = GameObject.Find("Langue");
            Function_Element.renderer.material.mainTexture = LocalTextures[20];

            textmesh.text = "Would you please\r\nrate Road Runner on\r\n the google store ?";
        }

        PPREF_SoundVolume = PlayerPrefs.GetFloat("PPREF_SoundVolume");
        PPREF_MusicVolume = PlayerPrefs.GetFloat("PPREF_MusicVolume");

        effectSound.volume = PPREF_SoundVolume;
        // Music plays at two thirds of the saved value, so a saved 0.25 gives a source volume of
        // about 0.167.
        effectMusic.volume = PPREF_MusicVolume / 1.5f;

        // This plays the AudioSource reached through the audio property of effectMusic's
        // GameObject.
        effectMusic.audio.Play();

        Function_Element = GameObject.Find("sound");
        // The muted icon shows only when both volumes are zero. For example, sound 0 with music
        // 0.3 still shows the unmuted icon.
        if (PPREF_SoundVolume + PPREF_MusicVolume <= 0)
            Function_Element.renderer.material.mainTexture = LocalTextures[8];
        else
            Function_Element.renderer.material.mainTexture = LocalTextures[9];

    }

    public virtual void Update()
    {
        // Pressing Escape (the Android back key) anywhere in the menu quits the application.
        if (Input.GetKey(KeyCode.Escape)) { Application.Quit(); }
    }

    /// <summary>
    /// This coroutine is called by EasyTouch for each tap. Only the branches that leave the scene
    /// or quit yield, to wait out the button animation.
    /// </summary>
    public virtual IEnumerator On_SimpleTap(Gesture gesture)
    {
        if (gesture.pickObject && GO_CameraCam)
        {
            string myLevelName = gesture.pickObject.name;
            GameObject thisGameObject = null;

            // The buy icon always opens the full version's page on the saved store.
            if (myLevelName == "iconBuy")
            {
                if (PPREF_Amazon == 0)
                {
                    Application.OpenURL("market://details?id=com.example.roadrunnerFinal");
                }
                else
                {
                    Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.example.roadrunnerFinal");
                }
            }

            else if (myLevelName == "ButonRateYes")
            {
                // Saving 1 keeps Start from showing the rating window again. The window is then
                // moved up to y 170.
                PlayerPrefs.SetInt("RateChoose", 1);
                Function_Element = GameObject.Find("HUD_WindowPause");
                iTween.MoveTo(Function_Element, iTween.Hash("y", 170, "time", 2, "easeType", "easeOutBack"));
                if (PPREF_Amazon == 0)
                {
                    // Trace: demo 1 or ads 1 opens the Lite page. If neither holds, demo 0 opens
                    // the ad-supported page, and any other demo value opens the full page. The
                    // Amazon side below has no ad-supported choice.
                    if (PPREF_Demo == 1 || PPREFS_SHOWADDS == 1)
                        Application.OpenURL("market://details?id=com.example.roadrunnerFinalLite");
                    else if (PPREF_Demo == 0 || PPREFS_SHOWADDS == 1)
                        Application.OpenURL("market://details?id=com.example.roadrunnerFinalAdSupported");
                    else
                        Application.OpenURL("market://details?id=com.example.roadrunnerFinal");
                }
                else
                {
                    if (PPREF_Demo == 1 || PPREFS_SHOWADDS == 1)
                        Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.example.roadrunnerFinalLite");
                    else
                        Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.example.roadrunnerFinal");

                }
            }
            else if (myLevelName == "BoutonRateNo")
            {
                // Declining also stores 1, so the prompt is suppressed the same way as after
                // rating.
                PlayerPrefs.SetInt("RateChoose", 1);
                Function_Element = GameObject.Find("HUD_WindowPause");
                iTween.MoveTo(Function_Element, iTween.Hash("y", 170, "time", 2, "easeType", "easeOutBack"));
            }
            else if (myLevelName == "Jouer")
            {
                // The 0.7 second wait outlasts the 0.5 second punch, so the animation plays before
                // the button group moves to x 1000 and the scene changes.
                effectSound.PlayOneShot(effetsSon[1]);
                thisGameObject = GameObject.Find("Jouer");
                iTween.PunchScale(thisGameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5, "easeType", "easeInBack"));
                yield return new WaitForSeconds(0.7f);
                thisGameObject = GameObject.Find("Boutons");
                Vector3 position_element = thisGameObject.transform.position;
                position_element.x = 1000;
                thisGameObject.transform.position = position_element;
                Loader.renderer.enabled = true;
                Application.LoadLevel("scene_mainRun");
            }
            // From here the checks are separate ifs rather than else ifs. The name matches at most
            // one string, so only one branch runs per tap.
            if (myLevelName == "Boutique")
            {
                effectSound.PlayOneShot(effetsSon[0]);
                thisGameObject = GameObject.Find("Boutique");
                iTween.PunchScale(thisGameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5, "easeType", "easeInBack"));
                yield return new WaitForSeconds(0.7f);
                thisGameObject = GameObject.Find("Boutons");
                Vector3 position_element = thisGameObject.transform.position;
                position_element.x = 1000;
                thisGameObject.transform.position = position_element;
                Application.LoadLevel("scene_boutique");
            }
            if (myLevelName == "Trophees")
            {
                effectSound.PlayOneShot(effetsSon[0]);
                thisGameObject = GameObject.Find("Trophees");
                iTween.PunchScale(thisGameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5, "easeType", "easeInBack"));
                yield return new WaitForSeconds(0.7f);
                thisGameObject = GameObject.Find("Boutons");
                Vector3 position_element = thisGameObject.transform.position;
                position_element.x = 1000;
                thisGameObject.transform.position = position_element;
                Application.LoadLevel("scene_achievments");
            }
            if (myLevelName == "Options")
            {
                effectSound.PlayOneShot(effetsSon[0]);
                thisGameObject = GameObject.Find("Options");
                iTween.PunchScale(thisGameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5, "easeType", "easeInBack"));
                yield return new WaitForSeconds(0.7f);
                thisGameObject = GameObject.Find("Boutons");
                Vector3 position_element = thisGameObject.transform.position;
                position_element.x = 1000;
                thisGameObject.transform.position = position_element;
                Application.LoadLevel("scene_options");
            }
            if (myLevelName == "Credits")
            {
                effectSound.PlayOneShot(effetsSon[0]);
                thisGameObject = GameObject.Find("Credits");
                iTween.PunchScale(thisGameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5, "easeType", "easeInBack"));
                yield return new WaitForSeconds(0.7f);
                thisGameObject = GameObject.Find("Boutons");
                Vector3 position_element = thisGameObject.transform.position;
                position_element.x = 1000;
                thisGameObject.transform.position = position_element;
                Application.LoadLevel("scene_credits");
            }
            // On Google Play only the demo flag chooses the page. On Amazon the ads flag also
            // selects the Lite page.
            if (myLevelName == "Rate")
            {
                if (PPREF_Amazon == 0)
                {
                    if (PPREF_Demo == 1)
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.roadrunnerFinalLite");
                    else
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.roadrunnerFinal");
                }
                else
                {
                    if (PPREF_Demo == 1 || PPREFS_SHOWADDS == 1)
                        Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.example.roadrunnerFinalLite");
                    else
                        Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.example.roadrunnerFinal");
                }
            }
            // Unlock animates and opens the full version's page without a sound, a wait or a scene
            // change.
            if (myLevelName == "Unlock")
            {
                thisGameObject = GameObject.Find("Unlock");
                iTween.PunchScale(thisGameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5, "easeType", "easeInBack"));
                if (PPREF_Amazon == 0)
                {
                    Application.OpenURL("market://details?id=com.example.roadrunnerFinal");
                }
                else
                {
                    Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.example.roadrunnerFinal");
                }
            }
            if (myLevelName == "Heyzap")
            {
                thisGameObject = GameObject.Find("Heyzap");
                iTween.PunchScale(thisGameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5, "easeType", "easeInBack"));
                // A missing or zero total high score gives the generic check-in message. Otherwise
                // the score is appended to the text.
                int PPREF_TotalHighScore = PlayerPrefs.GetInt("PPREF_TotalHighScore");
                if (PPREF_TotalHighScore == 0)
                    HeyzapLib.checkin("Play Road Runner with me !");
                else
                    HeyzapLib.checkin("Come play Road Runner and beat my highscore! I scored " + PPREF_TotalHighScore);
            }
            // The new language is only saved here. Reloading scene_menu runs Start again, which
            // applies the matching textures and text.
            if (myLevelName == "Langue")
            {
                if (PPREF_Langue == 0)
                    PlayerPrefs.SetInt("PPREF_Langue", 1);
                else
                    PlayerPrefs.SetInt("PPREF_Langue", 0);
                Application.LoadLevel("scene_menu");
            }
            if (myLevelName == "Quit")
            {
                effectSound.PlayOneShot(effetsSon[0]);
                thisGameObject = GameObject.Find("Quit");
                // The y value here is 1, unlike the 1.2 used by the other buttons.
                iTween.PunchScale(thisGameObject, iTween.Hash("x", 1.2f, "y", 1, "time", 0.5, "easeType", "easeInBack"));
                yield return new WaitForSeconds(0.7f);
                thisGameObject = GameObject.Find("Boutons");
                Vector3 position_element = thisGameObject.transform.position;
                position_element.x = 1000;
                thisGameObject.transform.position = position_element;
                // Application.Quit is reached only after the wait and the move of the button
                // group.
                Application.Quit();
            }
            else if (myLevelName == "sound")
            {
                Function_Element = GameObject.Find("sound");
                // Mutes only when both volumes are above zero. If either is zero, both are set to
                // 0.25. For example, sound 0.5 with music 0 becomes 0.25 and 0.25.
                if (PPREF_SoundVolume > 0 && PPREF_MusicVolume > 0)
                {
                    PPREF_SoundVolume = 0;
                    PPREF_MusicVolume = 0;
                    PlayerPrefs.SetFloat("PPREF_SoundVolume", PPREF_SoundVolume);
                    PlayerPrefs.SetFloat("PPREF_MusicVolume", PPREF_MusicVolume);
                    effectSound.volume = 0;
                    effectMusic.volume = 0;
                    Function_Element.renderer.material.mainTexture = LocalTextures[8];
                    thisGameObject = GameObject.Find("sound");
                    iTween.PunchScale(thisGameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5, "easeType", "easeInBack"));
                    
                }
                else
                {
                    PPREF_SoundVolume = 0.25f;
                    PPREF_MusicVolume = 0.25f;
                    PlayerPrefs.SetFloat("PPREF_SoundVolume", PPREF_SoundVolume);
                    PlayerPrefs.SetFloat("PPREF_MusicVolume", PPREF_MusicVolume);
                    effectSound.volume = PPREF_SoundVolume;
                    effectMusic.volume = PPREF_MusicVolume / 1.5f;
                    // Icons 8 and 9 match the muted and unmuted choice Start makes from the same
                    // saved values.
                    Function_Element.renderer.material.mainTexture = LocalTextures[9];
                    thisGameObject = GameObject.Find("sound");
                    iTween.PunchScale(thisGameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5, "easeType", "easeInBack"));
                }
            }
        }
    }

    public virtual void afficheGoodCar()
    {
        // With no saved key this is 0, the first entry of cars.
        int myCarToShow = PlayerPrefs.GetInt("PPREF_CarPlayer");

        // Each menu start creates one instance at a fixed position and rotation, parented under
        // the Decors object.
        GameObject theNewCar = Instantiate(cars[myCarToShow], new Vector3(5, 25, -22.5f), Quaternion.Euler(285, 210, 0)) as GameObject;
        theNewCar.transform.parent = GameObject.Find("Decors").transform;

        // Cars 2 and 5 are scaled to 0.5. Every other car is scaled to 0.75.
        if (myCarToShow == 2 || myCarToShow == 5)
            theNewCar.transform.localScale = new Vector3(.5f, .5f, .5f);
        else
            theNewCar.transform.localScale = new Vector3(.75f, .75f, .75f);

        // The instance gets a fixed name whichever prefab was spawned.
        theNewCar.name = "voiture";
    }


}
