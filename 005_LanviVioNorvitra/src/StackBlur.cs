using PaintDotNet;

namespace LanviVio.Norvitra {
	/// <summary>
	/// Stack blur: each pixel becomes the mean of its neighbours weighted by a triangle (r + 1 at the
	/// centre, falling by one a pixel out to the radius), done as two running box sums per axis so the
	/// cost does not grow with the radius. Edges repeat the border pixel.
	/// </summary>
	public class StackBlur {

		/// <summary>
		/// Blurs all of src into dst, with radius rx across and ry down (0 leaves that axis alone).
		/// </summary>
		public void BlurBgra( Surface src, Surface dst, int rx, int ry ) {
			int w = src.Width, h = src.Height;
			ColorBgra[] line = new ColorBgra[ System.Math.Max( w, h ) ];
			Surface across = new Surface( w, h );
			try {
				for ( int y = 0; y < h; y++ ) {
					for ( int x = 0; x < w; x++ ) line[ x ] = src[ x, y ];
					BlurLine( line, w, rx );
					for ( int x = 0; x < w; x++ ) across[ x, y ] = line[ x ];
				}
				for ( int x = 0; x < w; x++ ) {
					for ( int y = 0; y < h; y++ ) line[ y ] = across[ x, y ];
					BlurLine( line, h, ry );
					for ( int y = 0; y < h; y++ ) dst[ x, y ] = line[ y ];
				}
			} finally {
				across.Dispose();
			}
		}

		private static void BlurLine( ColorBgra[] line, int n, int r ) {
			if ( r <= 0 ) return;
			int[] v = new int[ n ];
			int[] box = new int[ n + r ];
			int div = ( r + 1 ) * ( r + 1 );
			for ( int channel = 0; channel < 4; channel++ ) {
				for ( int i = 0; i < n; i++ ) v[ i ] = Get( line[ i ], channel );
				// box[x] = sum of v over x - r .. x
				int sum = ( r + 1 ) * v[ 0 ];
				box[ 0 ] = sum;
				for ( int x = 1; x < n + r; x++ ) {
					sum += v[ System.Math.Min( x, n - 1 ) ] - v[ System.Math.Max( 0, System.Math.Min( x - r - 1, n - 1 ) ) ];
					box[ x ] = sum;
				}
				// out[x] = sum of box over x .. x + r: the triangle over x - r .. x + r
				sum = 0;
				for ( int j = 0; j <= r; j++ ) sum += box[ j ];
				for ( int x = 0; x < n; x++ ) {
					if ( x > 0 ) sum += box[ x + r ] - box[ x - 1 ];
					Set( ref line[ x ], channel, ( sum + div / 2 ) / div );
				}
			}
		}

		private static int Get( ColorBgra c, int channel ) {
			return channel == 0 ? c.B : channel == 1 ? c.G : channel == 2 ? c.R : c.A;
		}

		private static void Set( ref ColorBgra c, int channel, int value ) {
			byte b = (byte)value;
			if ( channel == 0 ) c.B = b; else if ( channel == 1 ) c.G = b; else if ( channel == 2 ) c.R = b; else c.A = b;
		}
	}
}
