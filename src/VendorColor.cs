/*
 * Tints a text, sprite, SVG or image component on the same GameObject with a colour chosen by role
 * from per-vendor palettes. When the default scheme applies, it restores the colours it found at
 * start instead. The static part maps the engine's current device vendorId to one of four palette
 * dictionaries and resolves a VColor role in that palette. The instance part caches components and
 * their original colours in Start, then recolours them each time the engine reports a device
 * change. OnDestroy removes that listener again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VendorColor : MonoBehaviour
{
    /// <summary>
    /// Roles rather than concrete colours; each palette gives its own colour per role. White and
    /// Black appear in no palette and are resolved by the fallback in GetVendorColor.
    /// </summary>
    [System.Serializable]
    public enum VColor
    {
        Normal, Text, Icon, Down, GhostDown, DarkHeader,
        PurpleRing, YellowRing, GreenRing,
        PurpleDark, YellowDark, GreenDark,
        PurpleLite, YellowLite, GreenLite,
        PurpleBtn, YellowBtn, GreenBtn,
        Bad, Neutral, Good,
        White, Black
    }
    /// <summary>
    /// Shared colours reused by the first three palettes. The Btn, Neutral and Good entries alias
    /// other shared colours, so changing StdYellowDark also changes YellowBtn and Neutral there.
    /// </summary>
    private static readonly Color StdText = Color.white;
    private static readonly Color StdPurpleRing = new Color32(141, 96, 142, 255);
    private static readonly Color StdYellowRing = new Color32(255, 255, 0, 255);
    private static readonly Color StdGreenRing = new Color32(00, 255, 0, 255);
    private static readonly Color StdPurpleDark = new Color32(90, 72, 94, 255);
    private static readonly Color StdYellowDark = new Color32(221, 222, 58, 255);
    private static readonly Color StdGreenDark = new Color32(79, 163, 53, 255);
    private static readonly Color StdPurpleLite = new Color32(131, 99, 133, 255);
    private static readonly Color StdYellowLite = new Color32(255, 255, 0, 255);
    private static readonly Color StdGreenLite = new Color32(45, 188, 0, 255);
    private static readonly Color StdPurpleBtn = StdPurpleLite;
    private static readonly Color StdYellowBtn = StdYellowDark;
    private static readonly Color StdGreenBtn = StdGreenLite;
    private static readonly Color StdBad = new Color32(190, 49, 22, 255);
    private static readonly Color StdNeutral = StdYellowBtn;
    private static readonly Color StdGood = StdGreenBtn;

    /// <summary>
    /// Index 0 is used when no vendorId is known, and index vendorId + 1 for a known vendor, so
    /// vendor ids 0 to 2 map to indices 1 to 3. Only the last palette overrides the ring, dark,
    /// lite, button and status roles; the others differ only in the first six roles.
    /// </summary>
    private static readonly Dictionary<VColor, Color>[] _vendorColorDict = 
    {
        new Dictionary<VColor, Color>
        {
            {VColor.Normal, Color.white}, {VColor.Text, Color.black}, 
            {VColor.Down, Color.gray}, {VColor.Icon, Color.black},
            {VColor.GhostDown, Color.gray}, {VColor.DarkHeader, Color.white},
            {VColor.PurpleRing, StdPurpleRing}, {VColor.YellowRing, StdYellowRing}, {VColor.GreenRing, StdGreenRing},
            {VColor.PurpleDark, StdPurpleDark}, {VColor.YellowDark, StdYellowDark}, {VColor.GreenDark, StdGreenDark},
            {VColor.PurpleLite, StdPurpleLite}, {VColor.YellowLite, StdYellowLite}, {VColor.GreenLite, StdGreenLite},
            {VColor.PurpleBtn, StdPurpleBtn}, {VColor.YellowBtn, StdYellowBtn}, {VColor.GreenBtn, StdGreenBtn},
            {VColor.Bad, StdBad}, {VColor.Neutral, StdNeutral}, {VColor.Good, StdGood}
        },
        new Dictionary<VColor, Color>
        {
            {VColor.Normal, new Color32(158, 173, 50, 255)}, {VColor.Text, StdText}, 
            {VColor.Down, new Color32(223, 229, 193, 255)}, {VColor.Icon, new Color32(201, 212, 143, 255)},
            {VColor.GhostDown, new Color32(158, 173, 50, 255)}, {VColor.DarkHeader, new Color32(158, 173, 50, 255)},
            {VColor.PurpleRing, StdPurpleRing}, {VColor.YellowRing, StdYellowRing}, {VColor.GreenRing, StdGreenRing},
            {VColor.PurpleDark, StdPurpleDark}, {VColor.YellowDark, StdYellowDark}, {VColor.GreenDark, StdGreenDark},
            {VColor.PurpleLite, StdPurpleLite}, {VColor.YellowLite, StdYellowLite}, {VColor.GreenLite, StdGreenLite},
            {VColor.PurpleBtn, StdPurpleBtn}, {VColor.YellowBtn, StdYellowBtn}, {VColor.GreenBtn, StdGreenBtn},
            {VColor.Bad, StdBad}, {VColor.Neutral, StdNeutral}, {VColor.Good, StdGood}
        },
        new Dictionary<VColor, Color>
        {
            {VColor.Normal, new Color32(197, 11, 47, 255)}, {VColor.Text, StdText}, 
            {VColor.Down, new Color32(249, 148, 168, 255)}, {VColor.Icon, new Color32(249, 148, 168, 255)},
            {VColor.GhostDown, new Color32(197, 11, 47, 255)}, {VColor.DarkHeader, new Color32(197, 11, 47, 255)},
            {VColor.PurpleRing, StdPurpleRing}, {VColor.YellowRing, StdYellowRing}, {VColor.GreenRing, StdGreenRing},
            {VColor.PurpleDark, StdPurpleDark}, {VColor.YellowDark, StdYellowDark}, {VColor.GreenDark, StdGreenDark},
            {VColor.PurpleLite, StdPurpleLite}, {VColor.YellowLite, StdYellowLite}, {VColor.GreenLite, StdGreenLite},
            {VColor.PurpleBtn, StdPurpleBtn}, {VColor.YellowBtn, StdYellowBtn}, {VColor.GreenBtn, StdGreenBtn},
            {VColor.Bad, StdBad}, {VColor.Neutral, StdNeutral}, {VColor.Good, StdGood}
        },
        new Dictionary<VColor, Color>
        {
            {VColor.Normal, new Color32(0, 50, 125, 255)}, {VColor.Text, StdText}, 
            {VColor.Down, new Color32(0, 107, 174, 255)}, {VColor.Icon, new Color32(0, 107, 174, 255)},
            {VColor.GhostDown, new Color32(0, 50, 125, 255)}, {VColor.DarkHeader, new Color32(0, 164, 224, 255)},
            {VColor.PurpleRing, new Color32(155, 80, 200, 255)}, {VColor.YellowRing, new Color32(0, 164, 224, 255)}, {VColor.GreenRing, new Color32(0, 224, 157, 255)},
            {VColor.PurpleDark, new Color32(70, 37, 100, 255)}, {VColor.YellowDark, new Color32(0, 50, 125, 255)}, {VColor.GreenDark, new Color32(0, 148, 103, 255)},
            {VColor.PurpleLite, new Color32(155, 80, 200, 255)}, {VColor.YellowLite, new Color32(0, 164, 224, 255)}, {VColor.GreenLite, new Color32(0, 224, 157, 255)},
            {VColor.PurpleBtn, new Color32(155, 80, 200, 255)}, {VColor.YellowBtn, new Color32(0, 164, 224, 255)}, {VColor.GreenBtn, new Color32(0, 224, 157, 255)},
            {VColor.Bad, new Color32(164, 6, 100, 255)}, {VColor.Neutral, new Color32(153, 153, 153, 255)}, {VColor.Good, new Color32(0, 148, 103, 255)}
        },
    };

    /// <summary>
    /// A null vendorId, whether from no engine or no device, gives index 0, and vendorId 1 gives
    /// index 2. An id whose index would be out of range, such as 5 (index 6 with four palettes),
    /// falls back to index 1.
    /// </summary>
    private static Dictionary<VColor,Color> GetVendorDict()
    {
        var vendorId = GameEngine.HasInstance ? GameEngine.Instance.device?.vendorId : null;
        if (vendorId is null) return _vendorColorDict[0];
        return (vendorId + 1 < _vendorColorDict.Length) ? 
            _vendorColorDict[(int)vendorId + 1] : 
            _vendorColorDict[1];
    }

    /// <summary>
    /// A role the palette lacks yields white for White and black for every other role.
    /// </summary>
    private static Color GetVendorColor(Dictionary<VColor,Color> dict, VColor vendorColor)
    {
        if (dict.ContainsKey(vendorColor)) return dict[vendorColor];
        return vendorColor == VColor.White ? Color.white : Color.black;
    }
    
    public static Color Get(VColor vendorColor)
    {
        return GetVendorColor(GetVendorDict(), vendorColor);
    }

    /// <summary>
    /// Same lookup for an explicit vendor id without consulting the engine. An out-of-range id,
    /// such as 7, falls back to index 0 rather than the index 1 that GetVendorDict uses.
    /// </summary>
    public static Color Get(uint vendor, VColor vendorColor)
    {
        var vIdx = vendor + 1u < _vendorColorDict.Length ? (int)vendor + 1 : 0;
        return GetVendorColor(_vendorColorDict[vIdx], vendorColor);
    }

    /// <summary>
    /// True for vendorId 0, for no vendor id with MFTAsDefault set, or for an id without its own
    /// palette (3 or more with four palettes). OnDeviceChanged restores the original colours
    /// whenever this is true.
    /// </summary>
    public static bool UseMFTScheme(bool MFTAsDefault = false)
    {
        var vendorId = GameEngine.HasInstance ? GameEngine.Instance.device?.vendorId : null;
        return vendorId == 0u || (vendorId == null && MFTAsDefault) ||
            (vendorId != null && vendorId + 1 >= _vendorColorDict.Length);
    }

    /// <summary>
    /// Inspector settings: the role this object takes from the palette, and whether an unknown
    /// device counts as the default scheme.
    /// </summary>
    public VColor vendorColor;
    public bool MFTAsDefault;
    private Text m_txt;
    private TextMeshProUGUI m_txtPro;
    private Image m_img;
    private Unity.VectorGraphics.SVGImage m_svgImg;
    private SpriteRenderer m_sprite;
    /// <summary>
    /// Colours read from the components in Start and written back whenever the default scheme
    /// applies.
    /// </summary>
    private Color m_txtColor0;
    private Color m_imgColor0;
    private Coffee.UIExtensions.UIEffect m_effect;

    // Start is called before the first frame update
    void Start()
	{
		// TextMeshPro wins over legacy Text, and a SpriteRenderer suppresses the SVGImage lookup.
		// Image is looked up whenever no SVGImage was kept, so a SpriteRenderer and an Image can
		// both be cached.
		m_txtPro = GetComponent<TextMeshProUGUI>();
		m_txt = m_txtPro == null ? GetComponent<Text>() : null;
        m_sprite = GetComponent<SpriteRenderer>();
        m_svgImg = m_sprite == null ? GetComponent<Unity.VectorGraphics.SVGImage>() : null;
        m_img = m_svgImg == null ? GetComponent<Image>() : null;

		// With a UIEffect present, OnDeviceChanged tints through the effect instead of setting any
		// sprite or image colour.
		m_effect = GetComponent<Coffee.UIExtensions.UIEffect>();
		if (m_txtPro != null) m_txtColor0 = m_txtPro.color;
		if (m_txt != null) m_txtColor0 = m_txt.color;
		if (m_sprite != null) m_imgColor0 = m_sprite.color;
		if (m_svgImg != null) m_imgColor0 = m_svgImg.color;
		if (m_img != null) m_imgColor0 = m_img.color;

		// Registered after the originals are cached, so a callback fired during registration
		// cannot replace them before they are saved.
		GameEngine.Instance.AddDeviceListener(OnDeviceChanged, true);
	}

	private void OnDeviceChanged(MFTDevice device)
	{
		// Null means use the cached originals, and it stays null whenever UseMFTScheme returns
		// true. The choice reads the engine's current device, not the device argument.
		Color? color = null;
		if (!UseMFTScheme(MFTAsDefault))
		{
			color = Get(vendorColor);
		}
		if (m_txtPro != null) m_txtPro.color = color ?? m_txtColor0;
		if (m_txt != null) m_txt.color = color ?? m_txtColor0;
		// Example: when a vendor palette applies, effectColor gets that colour and colorFactor
		// becomes 1. When the default scheme returns, colorFactor 0 switches the tint off while
		// effectColor keeps its last value. Text is set directly either way.
		if (m_effect != null)
        {
			if (color != null) m_effect.effectColor = (Color)color;
			m_effect.colorFactor = color != null ? 1 : 0;
        }
		else
        {
			// Only one image target is recoloured, in the order sprite, SVG image, Image. A cached
			// Image is therefore left alone when a sprite is also present.
			if (m_sprite != null) m_sprite.color = color ?? m_imgColor0;
			else if (m_svgImg != null) m_svgImg.color = color ?? m_imgColor0;
			else if (m_img != null) m_img.color = color ?? m_imgColor0;
        }
    }

	private void OnDestroy()
	{
		// Unregisters only while an engine instance exists; without one the call is skipped.
		if (GameEngine.HasInstance)
		{
			GameEngine.Instance.RemoveDeviceListener(OnDeviceChanged);
		}
	}
}
