namespace Valvaren.Hrs
{
    using System.Windows;

    internal static class RectPlacment
    {
        public static Rect BoundedRectSize(Rect source, Size minSize, Size maxSize)
        {
            // Rect is a struct, so this copy leaves source untouched.
            var retVar = new Rect(source.X, source.Y, source.Width, source.Height);

            // Correct with minimum width and height
            if(retVar.Width < minSize.Width)
                retVar.Width = minSize.Width;
            if(retVar.Height < minSize.Height)
                retVar.Height = minSize.Height;

            // Bring within monitor size
            if(retVar.Width > maxSize.Width)
                retVar.Width = maxSize.Width;
            if(retVar.Height > maxSize.Height)
                retVar.Height = maxSize.Height;

            return retVar;
        }
        /// <summary>
        /// Rejects a rectangle larger than parent or a centre outside it; otherwise centres it and
        /// shifts it back inside. Example: width 100 centred at parent.Right - 10 overflows, so X
        /// becomes parent.Right - 99.
        /// </summary>
        public static bool BoundedCenterRect(Rect source, Rect parent, double centerX, double centerY, out Rect adjusted)
        {
            adjusted = new Rect(source.X, source.Y, source.Width, source.Height);

            if(source.Width > parent.Width ||
                source.Height > parent.Height ||
                /*x*/centerX > parent.Right || centerX < parent.Left ||
                /*y*/centerY > parent.Bottom || centerY < parent.Top
                )
                return false;

            // Adjust the x/top so that the center of the area is at the center of the monitor
            adjusted.X = centerX - source.Width / 2;
            adjusted.Y = centerY - source.Height / 2;

            // Bring in x/top
            if(adjusted.Left + adjusted.Width > parent.Right) // can't use x + width small RoundErrors were losing the last pixel sometimes
                adjusted.X = parent.Right - adjusted.Width + 1; // Added 1 to make sure we're dealing with full pixel numbers for x/top
            if(adjusted.Left < parent.Left)
                adjusted.X = parent.Left + 1; // Added 1 to make sure we're dealing with full pixel numbers for x/top

            if(adjusted.Top + adjusted.Height > parent.Bottom) // can't use x + width small RoundErrors were losing the last pixel sometimes
                adjusted.Y = parent.Bottom - adjusted.Height + 1; // Added 1 to make sure we're dealing with full pixel numbers for x/top
            if(adjusted.Top < parent.Top)
                adjusted.Y = parent.Top + 1; // Added 1 to make sure we're dealing with full pixel numbers for x/top

            return true;
        }
        /// <summary>
        /// Target holds fractions of parent. Example: parent (100,0,1000,800), target
        /// (0.5,0.5,0.25,0.25) gives (600,400,250,200).
        /// </summary>
        public static Rect ConvertToAbsoluteSize(Rect target, Rect parent)
        {
            var left = parent.Left + (parent.Width * target.Left);
            var top = parent.Top + (parent.Height * target.Top);
            var width = parent.Width * target.Width;
            var height = parent.Height * target.Height;

            return new Rect(left, top, width, height);
        }
        /// <summary>
        /// Inverse of ConvertToAbsoluteSize only when parent sits at the origin, because
        /// parent.Left and Top are not subtracted; zero parent size yields infinity or NaN.
        /// </summary>
        public static Rect ConvertToRelativeSize(Rect target, Rect parent)
        {
            var width = target.Width / parent.Width;
            var height = target.Height / parent.Height;
            var left = target.Left / parent.Width;
            var top = target.Top / parent.Height;

            return new Rect(left, top, width, height);
        }
    }
}
