/*
 * Runs the character-creation scene. Awake finds four character and look-at placeholders by name
 * and fades the music down. After the stage's pre-run, it builds a model preview for each of four
 * starting cards and opens the role window. Picking a slot calls SwitchCamera, which tweens this
 * object's yaw toward that slot. MoveCamera locks the window's toggles and sets the lights, then
 * CameraRotEnd runs when the tween ends: it stores the slot in preIndex, plays that slot's
 * animations, particles and voice, and unlocks the toggles. OnDestroy fades the music back to its
 * earlier volume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterCreationStage : Stage
{
    /// <summary>
    /// Awake asserts this is unset and returns early for any later copy, so only the first stage
    /// keeps the singleton.
    /// </summary>
    public static CharacterCreationStage inst = null;

    /// <summary>
    /// Slots 0 to 3 are filled in Awake from scene objects; a missing object leaves its slot null
    /// and logs an error.
    /// </summary>
    public Transform[] placeholderCharacter = new Transform[4];
    /// <summary>
    /// Look-at targets per slot; SwitchCamera aims this object's yaw at the chosen one.
    /// </summary>
    public Transform[] paceholderLookat = new Transform[4];
    /// <summary>
    /// Filled by CharacterSetup, indexed like the placeholders; a slot whose card is not found
    /// stays null.
    /// </summary>
    public NGUIModelPreview[] preview = new NGUIModelPreview[4];
    /// <summary>
    /// Card ids per slot, set in CharacterSetup; index i here matches startAudioName[i], preview[i]
    /// and the window portrait i.
    /// </summary>
    public int[] startsCharIDs;
    public string[] startAudioName;
    /// <summary>
    /// Duration passed to the rotation tween.
    /// </summary>
    public float rotationTime = 0.8f;
    /// <summary>
    /// Per-slot scene animators, which may be null; they receive the "into" trigger when a slot is
    /// reached and "reset" when it is left.
    /// </summary>
    public Animator[] sceneAnimation = new Animator[4];
    /// <summary>
    /// Per-slot lights; during a move only the target slot and the previous slot are lit.
    /// </summary>
    public Light[] lightParent = new Light[4];
    /// <summary>
    /// Slot of the last finished camera move; -1 before any, which makes MoveCamera skip the reset
    /// and CameraRotEnd skip the light-off.
    /// </summary>
    int preIndex = -1;
    /// <summary>
    /// True from MoveCamera until the tween's finish callback runs CameraRotEnd.
    /// </summary>
    public bool isCameraMoving = false;
    /// <summary>
    /// -1 means FadeOutMusic has not run; FadeInMusic then keeps the current volume as its target.
    /// </summary>
    private float musicVolBeforeFade = -1f;

    void Awake()
    {
        mgDebug.Assert(inst == null, string.Empty);
        if (inst != null) return;
        base.Awake();
        inst = this;

        // The scene names are 1-based, so slot i uses suffix i+1: slot 0 looks up
        // PlaceholderCharacter_1 and PlaceholderLookat_1.
        for (int i = 0; i < 4; i++)
        {
            GameObject obj = GameObject.Find("PlaceholderCharacter_" + (i + 1));
            if (obj != null)
                placeholderCharacter[i] = obj.transform;
            else
                Debug.LogError("Can not find PlaceholderCharacter" + (i + 1));

            GameObject obj2 = GameObject.Find("PlaceholderLookat_" + (i + 1));
            if (obj2 != null)
                paceholderLookat[i] = obj2.transform;
            else
                Debug.LogError("Can not find PlaceholderLookat" + (i + 1));
        }
        FadeOutMusic();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        FadeInMusic();
    }

    protected override IEnumerator OnPreRun()
    {
        // The base pre-run must finish first; one more frame then passes before the entry window
        // closes.
        yield return CoDelegator.Coroutine(base.OnPreRun());
        yield return null;
        EnterGameWindow.Close();

        // CharacterSetup sets portraits through CreateRoleWindow.instance, so that instance has to
        // exist here, before Open is called.
        CharacterSetup();
        CreateRoleWindow.Open();
    }

    protected override void OnPrePause()
    {
    }

    protected override void OnPreResume()
    {
    }

    private void CharacterSetup()
    {
        startsCharIDs = new int[] { 1030, 1029, 1031, 1032 };
        startAudioName = new string[] { "Race_325@Voice_Skill", "Race_337@Voice_Skill", "Race_114@Voice_Skill", "Race_346@Voice_Skill" };

        for (int i = 0; i < 4; i++)
        {
            RefCard card = RefCard.GetCardData(startsCharIDs[i]);
            // A missing card skips the slot, leaving its preview and portrait unset.
            if (card == null) continue;
            int index = i;
            // The preview is created under the slot's placeholder, so it takes that placeholder's
            // position.
            preview[i] = NGUIModelPreview.CreatePreview(card, 1.8f, placeholderCharacter[i].transform, 0, false, false);
            NGUITools.SetLayer(preview[index].gameObject, LayerMask.NameToLayer("Default"));
            CreateRoleWindow.instance.SetPortrait(index, startsCharIDs[index]);
        }

    }

    /// <summary>
    /// Computes the target yaw from this object to the slot's look-at point and tweens to it. Only
    /// the y angle is kept, so the move never adds pitch or roll.
    /// </summary>
    public void SwitchCamera(int _index)
    {
        Vector3 direction = paceholderLookat[_index].position - transform.position;
        Quaternion q = Quaternion.LookRotation(direction, Vector3.up);
        Vector3 euler = new Vector3(0f, q.eulerAngles.y, 0f);
        Vector3 from = transform.eulerAngles;
        // A turn between 270 and 0 is rewritten with -90, the same angle. For example, 270 to 0
        // becomes -90 to 0 and 0 to 270 becomes 0 to -90, so the from and to values differ by 90
        // instead of 270.
        if (Mathf.Approximately(from.y, 270) && Mathf.Approximately(euler.y, 0))
        {
            from = new Vector3(0f, -90f, 0f);
        }
        else if (Mathf.Approximately(from.y, 0) && Mathf.Approximately(euler.y, 270))
        {
            euler = new Vector3(0f, -90f, 0f);
        }
        MoveCamera(from, euler, rotationTime, _index);
    }


    /// <summary>
    /// Starts the tween, resets the slot being left and sets the lights; the rest of the switch
    /// happens in CameraRotEnd.
    /// </summary>
    private void MoveCamera(Vector3 _from, Vector3 _to, float timer, int _index)
    {
        isCameraMoving = true;
        // The toggles stay off until CameraRotEnd turns them back on.
        CreateRoleWindow.instance.SetToggleState(false);
        var tweenEuler = TweenEuler.Begin(gameObject, timer, _to);
        tweenEuler.from = _from;
        tweenEuler.to = _to;
        tweenEuler.method = UITweener.Method.EaseInOut;
        // The callback is added as one-shot, so each tween end runs CameraRotEnd once, for this
        // move's slot.
        EventDelegate.Add(tweenEuler.onFinished, () => { CameraRotEnd(_index); }, true);
        // Returns the slot being left to its reset state: it fires "reset" and stops, clears and
        // disables every particle system under it.
        if (preIndex != -1 && sceneAnimation.Length > preIndex && sceneAnimation[preIndex] != null)
        {
            sceneAnimation[preIndex].SetTrigger("reset");
            ParticleSystem[] _particleSystem = sceneAnimation[preIndex].GetComponentsInChildren<ParticleSystem>();
            foreach (var _p in _particleSystem)
            {
                if (_p != null)
                {
                    _p.Stop(true);
                    _p.Clear(true);
                    _p.enableEmission = false;
                }
            }
        }
        // Example: moving from slot 1 to slot 3 lights 1 and 3 and turns 0 and 2 off; CameraRotEnd
        // later turns 1 off.
        for (int i = 0; i < lightParent.Length; i++)
        {
            if (lightParent[i] != null)
            {
                if (i == _index || i == preIndex)
                {
                    lightParent[i].enabled = true;
                }
                else
                {
                    lightParent[i].enabled = false;
                }
            }
        }
    }


    private void CameraRotEnd(int _index)
    {
        // preIndex still holds the slot that was left, so its light goes off before preIndex moves
        // to the new slot.
        if (preIndex != -1 && lightParent[preIndex] != null)
        {
            lightParent[preIndex].enabled = false;
        }
        preIndex = _index;
        isCameraMoving = false;
        // Replays the preview's "CharGen_1" clip once from its start, if the clip exists.
        if (preview[_index].anim["CharGen_1"] != null)
        {
            preview[_index].anim["CharGen_1"].wrapMode = WrapMode.Once;
            preview[_index].anim.Rewind();
            preview[_index].anim.CrossFade("CharGen_1");
        }
        if (sceneAnimation[_index] != null)
        {
            sceneAnimation[_index].SetTrigger("into");
        }

        // StopAllCoroutines cancels any Wait still pending from an earlier arrival before starting
        // one for this slot.
        if (sceneAnimation.Length > _index && sceneAnimation[_index] != null)
        {
            StopAllCoroutines();
            StartCoroutine(Wait(_index));
        }
        // Plays the voice at the same index as the slot's card id.
        SoundManager.instance.PlaySound(startAudioName[_index], 0f);
        CreateRoleWindow.instance.SetToggleState(true);
    }

    /// <summary>
    /// Waits one frame after the "into" trigger, then plays and enables every particle system under
    /// the slot, including inactive ones.
    /// </summary>
    IEnumerator Wait(int _index)
    {
        yield return null;
        ParticleSystem[] _particleSystem = sceneAnimation[_index].GetComponentsInChildren<ParticleSystem>(true);
        foreach (var _p in _particleSystem)
        {
            if (_p != null)
            {
                _p.Play();
                _p.enableEmission = true;
            }
        }
    }

    /// <summary>
    /// Records the current volume and curves it down to 0.2 over 1.0. For example, 0.8 goes to 0.2,
    /// and FadeInMusic later returns it to 0.8.
    /// </summary>
    private void FadeOutMusic()
    {
        float originVol = SoundManager.instance.audioMusic_Volumn;
        musicVolBeforeFade = originVol;
        float targetVol = 0.2f;
        GuiCurve.StartCurve("CC_Music_FadeOut", "MusicFadeOut", originVol, targetVol, 1.0f, 
            (float f) =>
        {
            SoundManager.instance.audioMusic_Volumn = f;
        }, null);
    }

    private void FadeInMusic()
    {
        float originVol = SoundManager.instance.audioMusic_Volumn;
        // Targets the volume recorded by FadeOutMusic; if none was recorded, the volume stays
        // where it is.
        float targetVol = musicVolBeforeFade >= 0f ? musicVolBeforeFade : originVol;
        GuiCurve.StartCurve("CC_Music_FadeOut","MusicFadeOut", originVol, targetVol, 1.0f, 
            (float f) =>
        {
            SoundManager.instance.audioMusic_Volumn = f;
        }, null);
    }
}
