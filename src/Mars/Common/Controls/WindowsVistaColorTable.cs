/*
 * Holds the top and bottom colours of the glossy look as virtual properties, grey by default.
 * BlueColorTable overrides both with blue tones.
 */
using System.Drawing;

namespace Mars.Common.Controls
{
    /// <summary>
    /// Colours of the glossy Vista-like look.
    /// </summary>
    public class WindowsVistaColorTable
    {
        public virtual Color GlossyEffectNorth => Color.FromArgb(217, 217, 217);

        public virtual Color GlossyEffectSouth => Color.FromArgb(128, 128, 128);
    }

    public class BlueColorTable : WindowsVistaColorTable
    {
        public override Color GlossyEffectNorth => Color.FromArgb(200, 220, 250);

        public override Color GlossyEffectSouth => Color.FromArgb(60, 110, 190);
    }
}
