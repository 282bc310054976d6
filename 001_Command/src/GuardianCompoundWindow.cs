/*
 * Plays the guardian compound result. OnCompound shows the guardian's model texture from a
 * material named after rg.Model, opens the window with an empty prompt and starts the UI_Compound
 * effect. Only when that effect reports OnFinished does Refresh write the prompt with the
 * guardian's name.
 */
using UnityEngine;

public class GuardianCompoundWindow : BaseWindowWrapper<GuardianCompoundWindow>
{
    private UITexture uiTexture;
    private GameObject effectGo;
    private UILabel lblDes;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        uiTexture = uiPrefab.GetChildControl<UITexture>("Texture_Hero");
        effectGo = uiPrefab.GetChildControl<Transform>("Effect").gameObject;
        lblDes = uiPrefab.GetChildControl<UILabel>("Lbl_Prompt");
    }

    public void OnCompound(RefGuardian _rg)
    {
        // If the material is not found, the texture from the previous compound stays in place.
        Material mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(_rg.Model + ".mat");
        if (mat != null)
        {
            uiTexture.mainTexture = mat.mainTexture;
        }
        // The prompt is cleared before opening, so no earlier text shows while the effect plays.
        lblDes.text = string.Empty;
        DoOpen();
        UINormalEffect effect = UINormalEffect.BeginEffect(this, "UI_Compound", effectGo, 0f, 0f, false);
        EventDelegate.Set(effect.OnFinished, () =>
        {
            Refresh(_rg);
        });
    }

    private void Refresh(RefGuardian _rg)
    {
        lblDes.text = GameMessage.GetLang("$Win_GuardianCompoundWindow_Prompt", _rg.GetName());
    }
}
