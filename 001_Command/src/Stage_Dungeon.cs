/*
 * Runs a dungeon scene. OnPreRun loads in steps, with a frame yielded between most of them and
 * progress reported from 54 to 97. It covers quality, actor and dungeon managers, effect
 * preloading and camera placement for the dungeon type. It then adds a radial blur and the effect
 * and gold cameras under the main camera, and finally sets the input flag and culling mask. Update
 * drives DungeonMgr.Process each frame, OnDestroy clears the managers set up here, and an
 * application pause message pauses the game for most running dungeons; DungeonStageEx adds
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DungeonStage : Stage
{
    /// <summary>
    /// Created inactive under the main camera in OnPreRun and handed out by GetEffectCamera; null
    /// until that step runs.
    /// </summary>
    private GameObject m_goEffectCamera = null;
    private GameObject m_goGoldCamera = null;
    private QualityLevelMgr m_QualityLevelMgr;
    /// <summary>
    /// Static handle to the radial blur added to the main camera, switched off when created.
    /// </summary>
    public static CC_RadialBlur RaidalBlur;

    public DungeonStage()
    {

    }

    public GameObject GetEffectCamera()
    {
        return m_goEffectCamera;
    }

    protected override IEnumerator OnPreRun()
    {
        // The base coroutine is run to completion before this stage's own setup starts.
        yield return CoDelegator.Coroutine(base.OnPreRun());
        yield return null;

        UI3DWidgetManager.GetRoot().transform.localScale = new Vector3(1, 1, 1);

        // The QualityLevelMgr component is optional; CheckQuality and OnDestroy both skip it when
        // it is absent.
        m_QualityLevelMgr = this.gameObject.GetComponent<QualityLevelMgr>();
        CheckQuality();

        Singleton<ActorMgr>.Instance.Init();
        Singleton<StageMgr>.Instance.SetProgress(54);

        yield return null;

        // DungeonMgr.Init is a coroutine and is waited on to completion before progress moves to
        // 90, so later steps that read CurDungeon run after it.
        yield return CoDelegator.Coroutine(Singleton<DungeonMgr>.Instance.Init());
        Singleton<StageMgr>.Instance.SetProgress(90);

        yield return null;

        Singleton<ConvergeFightMgr>.Instance.Init();
        Singleton<StageMgr>.Instance.SetProgress(91);

        yield return null;

        PreLoadEffect();
        Singleton<StageMgr>.Instance.SetProgress(92);

        yield return null;

        AdjustCameraDest();
        // InitCameraSpeed runs after AdjustCameraDest and sets destCameraRotUp for every dungeon
        // type, so any value AdjustCameraDest wrote to it is replaced before Apply is called.
        InitCameraSpeed();

        SoundManager.instance.CreatGoldSoundGo();
        Singleton<StageMgr>.Instance.SetProgress(95);

        yield return null;

        RaidalBlur = Camera.main.gameObject.AddMissingComponent<CC_RadialBlur>();
        // The shader is loaded by resource path; the effect starts switched off.
        RaidalBlur.shader = Resources.Load("Shader/PostEffect/CC_RadialBlur") as Shader;
        RaidalBlur.IsOpen(false);
        Singleton<StageMgr>.Instance.SetProgress(96);

        yield return null;

        m_goEffectCamera = Instantiate(Resources.Load("Prefab/EffectCamera")) as GameObject;
        // Both extra cameras are parented to the main camera with zero local position and rotation
        // so they follow it exactly; the effect camera starts inactive while the gold camera stays
        // active.
        m_goEffectCamera.transform.parent = Camera.main.transform;
        m_goEffectCamera.transform.localPosition = Vector3.zero;
        m_goEffectCamera.transform.localRotation = Quaternion.identity;
        m_goEffectCamera.SetActive(false);
        var effectCam = m_goEffectCamera.GetComponentInChildrenFast<Camera>();
        effectCam.AdjustScreen(UICameraAdjustor.DeltaHeight);

        m_goGoldCamera = Instantiate(Resources.Load("Prefab/GoldCamera")) as GameObject;
        m_goGoldCamera.transform.parent = Camera.main.transform;
        m_goGoldCamera.transform.localPosition = Vector3.zero;
        m_goGoldCamera.transform.localRotation = Quaternion.identity;
        var goldCam = m_goGoldCamera.GetComponentInChildrenFast<Camera>();
        goldCam.AdjustScreen(UICameraAdjustor.DeltaHeight);

        Singleton<StageMgr>.Instance.SetProgress(97);
        yield return null;

        if (!Singleton<DungeonMgr>.Instance.IsCanInput())
        {
            PlayerInputListener.canInput = false;
        }
        else
        {
            PlayerInputListener.canInput = true;
        }

        switch (PluginSingleton<QualitySetting>.Instance.GetQualityLevel())
        {
            case GameQualityLevel.QUALITY_MEDIUM:
            case GameQualityLevel.QUALITY_HIGH:
                // Medium and high quality add the HighPerformance layer to the main camera's
                // culling mask, and low removes it; if that layer were 9, the bit would be 1 << 9
                // = 512. Other levels leave the mask unchanged.
                Camera.main.cullingMask |= (1 << LayerMask.NameToLayer("HighPerformance"));
                break;

            case GameQualityLevel.QUALITY_LOW:
                Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("HighPerformance"));
                break;

            default:
                break;
        }
    }

    public void CheckQuality()
    {
        if (m_QualityLevelMgr != null)
        {
            m_QualityLevelMgr.SetQuality();
        }
    }

    //新副本需要添加新的类型
    protected virtual void AdjustCameraDest()
    {
        // Virtual, so subclasses may replace the per-type setup; CurDungeon must already be set.
        switch (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType)
        {
            case DungeonType.NormalDefault:
            case DungeonType.DanceEquip:
            case DungeonType.DanceRich:
            case DungeonType.DanceGold:
            case DungeonType.DanceExp:
            case DungeonType.FireNormal:
            case DungeonType.FireElite:
            case DungeonType.FireHell:
            case DungeonType.ChargePoint:
                // The listed types only set the medium follow distance and keep the other
                // destinations as they are.
                OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.MediumCameraDistance;
                break;
            case DungeonType.NormalGuide:                   //引导副本
                OrbitFollowCameraCtrl.inst.destCameraRotSide = PluginSingleton<GeneralDefine>.Instance.TeachCameraSide;
                OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.MediumCameraDistance;
                // The guide dungeon stops normal following, switches to the roam tour camera and
                // hides life bars.
                OrbitFollowCameraCtrl.inst.start = false;
                OrbitFollowCameraCtrl.inst.SetTourCamera("roam");
                LifeBarMgr.ToggleLifeBar(false);
                break;
            case DungeonType.WorldBoss:                     //世界BOSS
                OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.WorldBossDistance;
                OrbitFollowCameraCtrl.inst.destCameraRotUp = PluginSingleton<GeneralDefine>.Instance.WorldBossRotUp;
                OrbitFollowCameraCtrl.inst.destCameraRotSide = PluginSingleton<GeneralDefine>.Instance.WorldBossRotSide;
                break;
            case DungeonType.BossDefault:
                (Singleton<DungeonMgr>.Instance.CurDungeon as BossDungeon).defaultCameraUp = OrbitFollowCameraCtrl.inst.destCameraRotUp;
                (Singleton<DungeonMgr>.Instance.CurDungeon as BossDungeon).defaultCameraSide = OrbitFollowCameraCtrl.inst.destCameraRotSide;
                (Singleton<DungeonMgr>.Instance.CurDungeon as BossDungeon).defaultCameraDistance = PluginSingleton<GeneralDefine>.Instance.MaxCameraDistance;

                // The boss view object is looked up by the boss's sid, and the trace target then
                // follows its transform.
                var obj = Singleton<ObjectViewMgr>.Instance.GetObject((Singleton<DungeonMgr>.Instance.CurDungeon as BossDungeon).bossObj.sid);
                OrbitFollowCameraCtrl.inst.traceTarget = obj.transform;
                OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.BossCameraDistance;
                OrbitFollowCameraCtrl.inst.destCameraRotUp = PluginSingleton<GeneralDefine>.Instance.BossCameraUp;
                OrbitFollowCameraCtrl.inst.destCameraRotSide = PluginSingleton<GeneralDefine>.Instance.BossCameraSide;

                (Singleton<DungeonMgr>.Instance.CurDungeon as BossDungeon).ResetDefaultCamera();
                break;
            case DungeonType.ArenaDead:
            case DungeonType.ArenaPK:
            case DungeonType.Arena:
            case DungeonType.ArenaRank:
            case DungeonType.SoulStoneMine:
            case DungeonType.WorldBossCombat:
            case DungeonType.ArenaLittle:
            case DungeonType.LittleDead:
                OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.ArenaStartCameraDistance;
                OrbitFollowCameraCtrl.inst.destCameraRotUp = PluginSingleton<GeneralDefine>.Instance.ArenaStartCameraUp;
                OrbitFollowCameraCtrl.inst.destCameraRotSide = PluginSingleton<GeneralDefine>.Instance.ArenaStartCameraSide;
                break;
            case DungeonType.Roguelike:
            case DungeonType.RoguelikeElite:
                OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.MediumCameraDistance;

                if (!Singleton<CombatMgr>.Instance.isEndlessBoss)
                {
                    // Outside endless boss fights, a singular endless stage keeps its current side
                    // angle and any other uses EndlessSecondCameraSide.
                    OrbitFollowCameraCtrl.inst.destCameraRotSide = Singleton<CombatMgr>.Instance.isEndLessSingular ? OrbitFollowCameraCtrl.inst.destCameraRotSide : PluginSingleton<GeneralDefine>.Instance.EndlessSecondCameraSide;
                }
                break;
            case DungeonType.ThreeDefenceFocus:             //3D守护镜头参数
                OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.TDFocusCameraDistance;
                OrbitFollowCameraCtrl.inst.destCameraRotSide = PluginSingleton<GeneralDefine>.Instance.TDFocusCameraSideOne;
                OrbitFollowCameraCtrl.inst.destCameraRotUp = PluginSingleton<GeneralDefine>.Instance.TDFocusCameraUp;
                // Tower defence types set start to false when their dungeon needs a tour; each
                // cast assumes the matching dungeon class.
                if ((Singleton<DungeonMgr>.Instance.CurDungeon as DefenseTDDungeon).NeedTour)
                {
                    OrbitFollowCameraCtrl.inst.start = false;
                }
                break;
            case DungeonType.ThreeDefence:                 //3D副本镜头参数
                OrbitFollowCameraCtrl.inst.destDistance = PluginSingleton<GeneralDefine>.Instance.MediumCameraDistance;
                if ((Singleton<DungeonMgr>.Instance.CurDungeon as AttackTDDungeon).NeedTour)
                {
                    OrbitFollowCameraCtrl.inst.start = false;
                }
                break;
            default:
                // Unknown types only log an error; the finger distance limits below are still
                // applied for every type.
                Debug.LogError("未知的副本类型");
                break;
        }
        OrbitFollowCameraCtrl.inst.maxDistance = PluginSingleton<GeneralDefine>.Instance.MaxFingerCameraDest;
        OrbitFollowCameraCtrl.inst.minDistance = PluginSingleton<GeneralDefine>.Instance.MinFingerCameraDest;
    }

    private void InitCameraSpeed()
    {
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.ThreeDefenceFocus)//3D守护副本
        {
            OrbitFollowCameraCtrl.inst.destCameraRotUp = PluginSingleton<GeneralDefine>.Instance.TDFocusCameraUp;
        }
        else
        {
            OrbitFollowCameraCtrl.inst.destCameraRotUp = PluginSingleton<GeneralDefine>.Instance.CameraRotUp;
        }

        Camera.main.fieldOfView = PluginSingleton<GeneralDefine>.Instance.FieldOfView;

        OrbitFollowCameraCtrl.inst.moveDampingDuration = PluginSingleton<GeneralDefine>.Instance.MoveDampingDuration;
        OrbitFollowCameraCtrl.inst.rotDampingDuration = PluginSingleton<GeneralDefine>.Instance.RotDampingDuration;
        OrbitFollowCameraCtrl.inst.zoomDampingDuration = PluginSingleton<GeneralDefine>.Instance.ZoomDampingDuration;
        OrbitFollowCameraCtrl.inst.Apply();
    }

    private void PreLoadEffect()
    {
        // Skipped entirely when effects are switched off locally.
        if (PluginSingleton<VersionMgr>.Instance.localCloseEffect == true)
            return;

        foreach (BaseFightObj obj in Singleton<ObjectControlMgr>.Instance.allObjList.Values)
        {
            foreach (int skillID in obj.skillIdList)
            {
                RefSkillInfo rsi = RefSkillInfo.GetRefSkillInfo(skillID);

                // Skills without an info record or effect record are skipped rather than failing
                // the whole preload.
                if (rsi == null) continue;

                RefSkillEffect rse = RefSkillEffect.GetSkillEffect(rsi.EffectId);

                if (rse == null) continue;

                // Six phase names are gathered per skill; empty and null names are filtered, and
                // the same name may be requested again for another skill.
                string[] skillEffectName = new string[] { rse.AttackPhase, rse.CritAttackPhase, rse.FlyPhase, rse.CritFlyPhase, rse.HitTargetPhase, rse.HitPhase };

                foreach (var effect in skillEffectName)
                {
                    if (effect != string.Empty && effect != null)
                        PluginSingleton<LocalAssetMgr>.Instance.PreLoadEffect(effect);
                }
            }
        }
    }

    protected void Update()
    {
        base.Update();

        // DungeonMgr.Process runs once per frame, after the base stage update.
        Singleton<DungeonMgr>.Instance.Process();
    }

    protected override void OnDestroy()
    {
        // Teardown order is the base stage, then the gold sound object, then the dungeon, actor,
        // object control and view managers are cleared and ConvergeFightMgr released.
        base.OnDestroy();

        SoundManager.instance.ClearGoldSoundGo();

        Singleton<DungeonMgr>.Instance.Clear();
        Singleton<ActorMgr>.Instance.Clear();
        Singleton<ObjectControlMgr>.Instance.Clear();
        Singleton<ObjectViewMgr>.Instance.Clear();
        Singleton<ConvergeFightMgr>.Instance.Release();

        if (m_QualityLevelMgr != null)
        {
            m_QualityLevelMgr.Clear();
        }
    }

    void OnApplicationPause()
    {
        // Pauses only for a dungeon that exists and has not ended, outside a guide group, and
        // whose type is none of the eight excluded here.
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null
            && !Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd()
            && !Singleton<GameGuideMgr>.Instance.inGuideGroup
            && (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.NormalGuide)
            && (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.ArenaDead)
            && (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.FireNormal)
            && (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.SoulStoneMine)
            && (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.FireElite)
            && (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.LittleDead)
            && (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.FireHell)
            && (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType != DungeonType.DanceExp)
            )
        {
            PauseControl.PauseGame();
        }
    }

    void OnApplicationQuit()
    {
        // On quit, all loaded effects are released through LocalAssetMgr.
        PluginSingleton<LocalAssetMgr>.Instance.ClearAllEffect();
    }


}


/// <summary>
/// Adds no members, so it behaves exactly as DungeonStage.
/// </summary>
public class DungeonStageEx : DungeonStage
{
}
