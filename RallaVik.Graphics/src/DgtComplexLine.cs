/*
 * A raw-text element type whose only change from its base is reporting the COMPLEX LINE type name.
 */
using System;

namespace RallaVik.Graphics
{
    public class DgtComplexLine: DgtRawText
    {
        public const string DgtTypeName = "COMPLEX LINE";

        public override String DgtType
        {
            get { return DgtTypeName; }
        }
    }
}
