/*
 * Cycles zero to three dots after the text, changing every half second; at time 1.6, n is
 * floor(3.2) % 4 = 3. Update writes base.text directly, so the stored text without dots stays
 * intact.
 */
using UnityEngine;

/// <summary>
/// Text that animates up to three trailing dots.
/// </summary>
public class Text3Dots : UnityEngine.UI.Text {
    [HideInInspector]
    public bool animate;

    public override string text {
        get { return base.text; }
        set { base.text = m_textWithoutDots = value; }
    }

    private string m_textWithoutDots;

    /// <inheritdoc />
    protected override void Awake() {
        base.Awake();
        animate = true;
        m_textWithoutDots = base.text;
    }

    private void Update() {
        if (Application.isPlaying && animate) {
            string dots = m_textWithoutDots + " ";
            int n = Mathf.FloorToInt(2f * Time.time) % 4;
            for (int i = 0; i < n; i++) {
                dots += ".";
            }

            base.text = dots;
        }
   }
}
