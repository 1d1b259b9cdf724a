namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// This class provided index to ARGB color translation.
	/// </summary>
	public static class IntensityToArgb
	{
		private static int[] _map;

		/// <summary>
		/// Gets map - a set of ARGB values that represent the colors between black and white 
		/// in a grey scale color space. 
		/// </summary>
		/// <value>An array of ARGB formatted color values.</value>
		/// <returns></returns>
		public static int[] Map()
		{
			// Built lazily and without a lock; concurrent first calls may each build an identical
			// table.
			if(_map == null)
			{
				_map = new int[ 256 ];

				for( int loop = 0; loop < 256; ++loop )
				{
					// Equal red, green and blue with full alpha give a gray; index 128 becomes
					// 0xFF808080.
					_map[ loop ] = ToArgb( 255, loop, loop, loop );
				}
			}

			return _map;
		}

		private static int ToArgb( int alpha, int red, int green, int blue )
		{
			// Alpha 255 shifted by 24 sets the sign bit, so every map entry is a negative int.
			return( alpha << 24 | red << 16 | green << 8 | blue );
		}
	}
}
