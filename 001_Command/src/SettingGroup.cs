/*
 * Binds a settings panel to stored preferences: music and sound toggles and sliders saved in
 * PlayerPrefs and applied to SoundManager, three quality toggles mapped to QualitySetting, and two
 * switches saved through LocalSave and mirrored in VersionMgr. OnInitUI must run first to find the
 * controls under the parent object; Refresh then loads the stored values into them and attaches
 * the change handlers. Refresh detaches the quality and switch handlers while it sets those
 * toggles, so loading values does not write them back.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingGroup
{
    public GameObject parent;

    UIToggle togMusicSwitch;
    UISliderEx mSlider;

    UIToggle togSoundSwitch;
    UISliderEx sSlider;

    UIToggle toggleHigh;
    UIToggle toggleLow;
    UIToggle toggleSimple;

    UIToggle tgeEffectClose;
    UIToggle tgeWeRecClose;

    GameObject werecGo;
    /// <summary>
    /// Finds each control by its path under _parent, so every field used by Refresh is null until
    /// this has run. werecGo keeps the video row so Refresh can show or hide it later.
    /// </summary>
    public void OnInitUI(GameObject _parent)
    {
        parent = _parent;
        togMusicSwitch = _parent.GetChildControl<UIToggle>("1Music/Tge_Button");
        mSlider = _parent.GetChildControl<UISliderEx>("1Music/Slider_Bar");

        togSoundSwitch = _parent.GetChildControl<UIToggle>("2Sound/Tge_Button");
        sSlider = _parent.GetChildControl<UISliderEx>("2Sound/Slider_Bar");

        toggleHigh = _parent.GetChildControl<UIToggle>("3Image/Tge_High");
        toggleLow = _parent.GetChildControl<UIToggle>("3Image/Tge_Low");
        toggleSimple = _parent.GetChildControl<UIToggle>("3Image/Tge_Middle");
        // All three quality toggles are cleared first, so only the toggle for the current level is
        // switched on below; a level with no case leaves all three off.
        toggleHigh.value = false;
        toggleLow.value = false;
        toggleSimple.value = false;

        tgeEffectClose = _parent.GetChildControl<UIToggle>("4Effect/Tge_Effect");
        tgeWeRecClose = _parent.GetChildControl<UIToggle>("5Video/Tge_Effect");
        werecGo = _parent.GetChildControl<Transform>("5Video").gameObject;
        _parent.GetChildControl<Transform>("5Video").gameObject.SetActive(!VersionMgr.Instance.closeWeRec);
        tgeEffectClose.value = false;
        tgeWeRecClose.value = false;
        switch (QualitySetting.Instance.GetQualityLevel())
        {
            case GameQualityLevel.fast:
                toggleLow.value = true;
                break;
            case GameQualityLevel.simple:
                toggleSimple.value = true;
                break;
            case GameQualityLevel.beautiful:
                toggleHigh.value = true;
                break;
        }
    }

    bool isFirstOpen = true;
    public void Refresh()
    {
        // Replaces the visibility set in OnInitUI: the video row shows only when the build
        // supports it and the server has not turned it off.
        werecGo.SetActive(VersionMgr.Instance.supportWeRec && !VersionMgr.Instance.GetServerCloseWeRec());
        // Missing keys default to switch on (1), music level 0.2 and sound level 1; stored levels
        // are clamped to 0..1 before they reach the sliders.
        togMusicSwitch.value = (PlayerPrefs.GetInt(ConstValue.MUSIC_SWITCH_KEY, 1) == 1);
        mSlider.value = Mathf.Clamp01(PlayerPrefs.GetFloat(ConstValue.MUSIC_VALUE_KEY, 0.2f));
        // EventDelegate.Set replaces the handler list rather than adding to it, so calling Refresh
        // again does not stack duplicate handlers.
        EventDelegate.Set(togMusicSwitch.onChange, OnMusicSwitchChanged);
        EventDelegate.Set(mSlider.onChange, OnMusicSldChange);

        togSoundSwitch.value = (PlayerPrefs.GetInt(ConstValue.SOUND_SWITCH_KEY, 1) == 1);
        sSlider.value = Mathf.Clamp01(PlayerPrefs.GetFloat(ConstValue.SOUND_VALUE_KEY, 1));
        EventDelegate.Set(togSoundSwitch.onChange, OnSoundSwitchChanged);
        EventDelegate.Set(sSlider.onChange, OnSoundSldChange);

        // The handlers come off while the saved level is ticked and go back on afterwards, so
        // loading the current level does not call SetQualityLevel again.
        EventDelegate.Remove(toggleHigh.onChange, ChangeGoodQuality);
        EventDelegate.Remove(toggleLow.onChange, ChangeFastQuality);
        EventDelegate.Remove(toggleSimple.onChange, ChangeSimpleQuality);
        switch (QualitySetting.Instance.GetQualityLevel())
        {
            case GameQualityLevel.fast:
                toggleLow.value = true;
                break;
            case GameQualityLevel.simple:
                toggleSimple.value = true;
                break;
            case GameQualityLevel.beautiful:
                toggleHigh.value = true;
                break;
        }
        EventDelegate.Set(toggleHigh.onChange, ChangeGoodQuality);
        EventDelegate.Set(toggleLow.onChange, ChangeFastQuality);
        EventDelegate.Set(toggleSimple.onChange, ChangeSimpleQuality);

        // Same pattern as the quality toggles: loading the two switches from VersionMgr must not
        // save them again through LocalSave.
        EventDelegate.Remove(tgeWeRecClose.onChange, OnChangeWeRecClose);
        EventDelegate.Remove(tgeEffectClose.onChange, OnChangeEffectClose);
        tgeEffectClose.value = VersionMgr.Instance.localCloseEffect;
        tgeWeRecClose.value = VersionMgr.Instance.localCloseWeRec;
        EventDelegate.Set(tgeWeRecClose.onChange, OnChangeWeRecClose);
        EventDelegate.Set(tgeEffectClose.onChange, OnChangeEffectClose);
    }

    #region OnEvent
    void OnMusicSwitchChanged()
    {
        // Stores the switch as 1 or 0 and sets the volume to the slider level or to 0; for
        // example, slider 0.6 with the switch off gives volume 0, while 0.6 stays saved.
        PlayerPrefs.SetInt(ConstValue.MUSIC_SWITCH_KEY, togMusicSwitch.value ? 1 : 0);
        SoundManager.instance.audioMusic_Volumn = (togMusicSwitch.value ? mSlider.value : 0);
    }

    void OnMusicSldChange()
    {
        // The level is always saved but reaches SoundManager only while the switch is on, so
        // moving the slider while muted keeps the music silent.
        PlayerPrefs.SetFloat(ConstValue.MUSIC_VALUE_KEY, mSlider.value);
        if (togMusicSwitch.value)
            SoundManager.instance.audioMusic_Volumn = mSlider.value;
    }

    void OnSoundSwitchChanged()
    {
        // Follows the same rule as the music switch, using the sound keys and the sound volume.
        PlayerPrefs.SetInt(ConstValue.SOUND_SWITCH_KEY, togSoundSwitch.value ? 1 : 0);
        SoundManager.instance.audioSound_Volumn = (togSoundSwitch.value ? sSlider.value : 0);
    }

    void OnSoundSldChange()
    {
        PlayerPrefs.SetFloat(ConstValue.SOUND_VALUE_KEY, sSlider.value);
        if (togSoundSwitch.value)
            SoundManager.instance.audioSound_Volumn = sSlider.value;
    }

    void ChangeFastQuality()
    {
        // Each quality handler acts only when its toggle turns on; a change to off is ignored, so
        // only the newly chosen level is applied.
        if (toggleLow.value == true)
        {
            QualitySetting.Instance.SetQualityLevel(GameQualityLevel.fast);
        }
    }

    void ChangeGoodQuality()
    {
        if (toggleHigh.value == true)
        {
            QualitySetting.Instance.SetQualityLevel(GameQualityLevel.beautiful);
        }
    }

    void ChangeSimpleQuality()
    {
        if (toggleSimple.value == true)
        {
            QualitySetting.Instance.SetQualityLevel(GameQualityLevel.simple);
        }
    }

    void OnChangeWeRecClose()
    {
        // Saves the choice under the key supplied by VersionMgr and copies it into
        // localCloseWeRec, which Refresh reads back into the toggle.
        LocalSave.SetBool(VersionMgr.Instance.closeWeRecKey, tgeWeRecClose.value);
        VersionMgr.Instance.localCloseWeRec = tgeWeRecClose.value;
    }

    void OnChangeEffectClose()
    {
        LocalSave.SetBool(VersionMgr.Instance.closeEffectKey, tgeEffectClose.value);
        VersionMgr.Instance.localCloseEffect = tgeEffectClose.value;
    }
    #endregion
}
