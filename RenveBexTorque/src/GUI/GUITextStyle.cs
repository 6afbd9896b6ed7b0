using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace RenveBex.Torque.GUI
{
    /// <summary>
    /// Style of a GUIText. No fonts ship with the games, so the stand-in renderer records the
    /// text without one.
    /// </summary>
    public class GUITextStyle : GUIStyle
    {
        public string FontType
        {
            get { return _fontType; }
            set { _fontType = value; }
        }

        public Dictionary<CustomColor, Color> TextColor
        {
            get { return _textColor; }
        }

        public bool SizeToText
        {
            get { return _sizeToText; }
            set { _sizeToText = value; }
        }

        string _fontType;
        Dictionary<CustomColor, Color> _textColor = new Dictionary<CustomColor, Color>();
        bool _sizeToText;
    }
}
