/*
 * Extends the standard button so that, in play mode, each selection-state change also restyles the
 * optional child objects named "frame", "icon" and "label" and an optional UIEffect. Start finds
 * these and registers OnDeviceChanged with the engine. Each device change rebuilds the tint
 * colours and reapplies the current state, and OnDestroy unregisters the listener. Colours come
 * from GetColor, which picks one of two VendorColor variants depending on whether UseMFTScheme
 * holds for MFTAsDefault.
 */
using UnityEngine;
using UnityEngine.UI;
using Coffee.UIExtensions;

public class MFTButton : Button {

    private GameObject m_frame;
    private Graphic m_icon;
    private Graphic m_label;
    private UIEffect m_effect;

    public bool isGhostButton;
    public bool invertLabelColor;
    public bool MFTAsDefault; // used as default by color scheme

    /// <inheritdoc />
    protected override void Start() {
        base.Start();
        if (Application.isPlaying) {
            // Each lookup may yield null when the child or component is missing; every later use
            // checks for null first.
            m_frame = transform.Find("frame")?.gameObject;
            m_icon = transform.Find("icon")?.gameObject?.GetComponent<Graphic>();
            m_label = transform.Find("label")?.gameObject?.GetComponent<Graphic>();

            m_effect = GetComponent<UIEffect>();

            GameEngine.Instance.AddDeviceListener(OnDeviceChanged, true);
        }
    }

    /// <inheritdoc />
    protected override void DoStateTransition(SelectionState state, bool instant) {
        // The children are restyled before the base transition runs. Outside play mode the child
        // references are never filled, so this step is skipped.
        if (Application.isPlaying) {
            OnUpdateState(state);
        }
        base.DoStateTransition(state, instant);
    }

    private void OnUpdateState(SelectionState state) {
        Color? ec = null;
    
        switch (state) {
            case SelectionState.Pressed:
                if (m_frame != null) m_frame.SetActive(false);
                if (m_icon != null) m_icon.color = Color.white;
                if (m_label != null) m_label.color = invertLabelColor ? Color.black : Color.white;

                if (m_effect != null && !isGhostButton) {
                    ec = GetColor(VendorColor.VColor.Down);
                }
                break;
            // Disabled leaves ec null, so the effect's colour factor drops to 0.
            case SelectionState.Disabled:
                if (m_frame != null) m_frame.SetActive(false);
                if (m_icon != null) m_icon.color = Color.gray;
                if (m_label != null) m_label.color = Color.gray;              
                break;
           // Normal, Highlighted and Selected all share this branch. With invertLabelColor the
           // label is gray here and black when pressed. A ghost button uses black for icon and
           // label instead of scheme colours.
           default:
                if (m_frame != null) m_frame.SetActive(true);
                if (m_icon != null) m_icon.color = isGhostButton ? Color.black : GetColor(VendorColor.VColor.Icon);
                if (m_label != null) m_label.color = invertLabelColor ? Color.gray : (isGhostButton ? Color.black : GetColor(VendorColor.VColor.Text));

                if (m_effect != null && !isGhostButton) {
                    ec = GetColor(VendorColor.VColor.Normal);
                }
                break;
        }
        
        if (m_effect != null) {
            // When UseMFTScheme holds, the effect tint is turned off in every state, whatever
            // colour was chosen above.
            if (VendorColor.UseMFTScheme((MFTAsDefault))) {
                ec = null;
            }
            if (ec != null) m_effect.effectColor = (Color) ec;
            // The factor is 1 exactly when a colour was set above, otherwise 0.
            m_effect.colorFactor = ec != null ? 1 : 0;
        }
    }
    
    private void OnDeviceChanged(MFTDevice device) {
        if (transition == Transition.ColorTint) {         
            Color color = isGhostButton ? Color.white : GetColor(VendorColor.VColor.Normal);
            Color pressedColor = isGhostButton ? GetColor(VendorColor.VColor.GhostDown) : GetColor(VendorColor.VColor.Down);
            // ColorBlock is a struct, so it is copied, edited and assigned back; edits to the copy
            // alone would not reach the button. Only ColorTint transitions are rewritten.
            ColorBlock colors = this.colors;
            colors.normalColor = color;
            colors.highlightedColor = color;
            colors.pressedColor = pressedColor;
            colors.selectedColor = color;
            colors.disabledColor = new Color32(192, 192, 192, 255);
            this.colors = colors;
        }
        
        // The current state is reapplied so the children take the new colours at once, without
        // waiting for the next state transition.
        OnUpdateState(currentSelectionState);
    }

    private Color GetColor(VendorColor.VColor color) {
        return VendorColor.UseMFTScheme((MFTAsDefault)) ? color.ToColor(0) : color.ToColor();
    }

    /// <inheritdoc />
    protected override void OnDestroy() {
        if (GameEngine.HasInstance) {
            GameEngine.Instance.RemoveDeviceListener(OnDeviceChanged);
        }

        base.OnDestroy();
    }
}
