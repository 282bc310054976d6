// Stand-in for the NGUI toolkit: UIInput, a text field; typing changes its value, Enter submits it.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum KeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
    }

    // Which characters the field accepts. The project's own modes (Custom, RussianLover) accept
    // every character.
    public enum Validation
    {
        None,
        Custom,
        RussianLover,
    }

    // The input whose onChange or onSubmit list is running.
    public static UIInput current;

    static UIInput selection;

    public KeyboardType keyboardType = KeyboardType.Default;

    public Validation validation = Validation.None;

    // Most characters the value may hold; 0 for no limit.
    public int characterLimit = 0;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";

    // The text shown while the field is empty.
    public string defaultText
    {
        get { return mDefaultText; }
        set { mDefaultText = value ?? ""; }
    }

    // The text; a new value is validated (and cut to characterLimit), shown in the field's label
    // and reported to onChange.
    public string value
    {
        get { return mValue; }
        set
        {
            string val = Validate(value);
            if (mValue == val) return;
            mValue = val;
            UpdateLabel();
            if (EventDelegate.IsValid(onChange)) Run(onChange);
        }
    }

    // The label the field shows its text in (NGUI's prefab wires the field's child label); the
    // default text while the field is empty.
    void UpdateLabel()
    {
        UILabel[] labels = GetComponentsInChildren<UILabel>(true);
        if (labels.Length > 0) labels[0].text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }

    // Whether the field has the keyboard focus.
    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) selection = this;
            else if (selection == this) selection = null;
        }
    }

    // The text as the field would hold it: only accepted characters, at most characterLimit.
    public string Validate(string val)
    {
        if (string.IsNullOrEmpty(val)) return "";
        StringBuilder sb = new StringBuilder(val.Length);
        for (int i = 0; i < val.Length; ++i)
        {
            char c = val[i];
            if (c != 0) sb.Append(c);
        }
        if (characterLimit > 0 && sb.Length > characterLimit) return sb.ToString(0, characterLimit);
        return sb.ToString();
    }

    // Enter pressed in the field (the Host's `type` command): runs onSubmit while the field is active,
    // then the field loses the focus as on a tap elsewhere (OnSelect(false) to its object).
    public void Submit()
    {
        if (!NGUITools.GetActive(this)) return;
        if (current == null) Run(onSubmit);
        isSelected = false;
        gameObject.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
    }

    void OnDisable()
    {
        if (selection == this) selection = null;
    }

    void Run(List<EventDelegate> list)
    {
        UIInput before = current;
        current = this;
        try
        {
            EventDelegate.Execute(list);
        }
        finally
        {
            current = before;
        }
    }
}
