/*
 * Shows a panel, while isOpen is set, for switching the game language and for trying sounds and
 * effects by name. Language is kept as a name string in LocalSave; when nothing is stored, the
 * getter fills it in from GameMessage's current language. Show_Open draws one toggle per Language
 * enum value. Picking a different toggle saves that name and sets GameMessage to the parsed enum
 * value.
 */
using UnityEngine;
using System;

public class DebugLang : MonoBehaviour {
    public static bool isOpen = false;
    public static string Language{
        get
        {
            string l = LocalSave.GetString("Language");
            // An empty stored value counts as no saved choice, so the current runtime language is
            // written back and returned.
            if(string.Empty.Equals(l))
            {
                l = PluginSingleton<GameMessage>.Instance.CurLanguage.ToString();
                LocalSave.SetString("Language", l);
            }
            return l;
        }
        set{ LocalSave.SetString("Language", value); }
    }
	public void OnGUI()
    {
        if (!isOpen)
            return;
        Show_Open();
    }

    void Show_Open()
    {
        int toggle_x = Screen.width - 90 - 60;

        int toggle_y = 10;
        int toggle_width = 100;
        int toggle_height = (40 * Screen.height / 640);

        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "Close"))
        {
            isOpen = false;
        }

        toggle_y += toggle_height;

        var langs = Enum.GetValues(typeof(Language));
        foreach (int item in langs)
        {
            string name = Enum.GetName(typeof(Language), item);
            // The comparison uses names because the property stores the enum name rather than its
            // number.
            bool isCur = name.Equals(Language);
            toggle_y += toggle_height;
            if (GUI.Toggle(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), isCur, name))
            {
                // The toggle for the selected language returns true on every pass, so this guard
                // keeps the language from being saved and set again each frame.
                if(!isCur)
                {
                    Language = name;
                    PluginSingleton<GameMessage>.Instance.CurLanguage = (Language)Enum.Parse(typeof(Language), name);
                }
            }
        }

        toggle_y += toggle_height;

        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "Create Sound"))
        {
            Singleton<EngineLaunch>.Instance.CreateSound();
        }

        toggle_y += toggle_height;
        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "SoundName: ");
        
        toggle_y += toggle_height;

        soundName = GUI.TextField(new Rect(toggle_x + 40, toggle_y, toggle_width, toggle_height), soundName);

        toggle_y += toggle_height;

        GUI.Label(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "effectName: ");

        toggle_y += toggle_height;

        effectName = GUI.TextField(new Rect(toggle_x + 40, toggle_y, toggle_width, toggle_height), effectName);

        toggle_y += toggle_height;

        if (GUI.Button(new Rect(toggle_x, toggle_y, toggle_width, toggle_height), "Play"))
        {
            // Plays the sound and the effect named in the two text fields, both from the same
            // button press.
            SoundManager.instance.PlaySound(soundName, 0f);
            UIEffectControl.Instance.PlayLocateEffect(effectName, 0f, null, Vector3.zero);
        }
    }

    string soundName = string.Empty;
    string effectName = string.Empty;
}
