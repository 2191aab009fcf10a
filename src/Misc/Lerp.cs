/*
 * Integer helpers for interpolating points and for ramping values up and down.
 */
using Microsoft.Xna.Framework;

namespace Dortatra.Misc
{
	public class Lerp
	{
		public static Vector2 Calc(int x1, int y1, int x2, int y2, int progress, int limit) {
			// Integer division truncates before the Vector2 is built: going from 0 to 10 at
			// progress 1 of 3 gives 3.
			return new Vector2((x2*progress+x1*(limit-progress))/limit, (y2*progress+y1*(limit-progress))/limit);
		}
		
		
		
		public static int RampUpDown(int value, int outputRange, int rampRange, int fullRange) {
			// With fullRange 100, rampRange 20 and outputRange 255, a value of 10 gives 127, 50
			// gives 255 and 90 gives 127.
			int s = value % fullRange;
			if(s<rampRange) {
				s = (s*outputRange) / rampRange;
			} else if(s>fullRange-rampRange) {
				s-=(fullRange-rampRange);
				s = ((rampRange-s)*outputRange) / rampRange;
			} else {
				s = outputRange;
			}
			
			return s;
		}
		
		
		public static int RampUp(int value, int outputRange, int rampRange) {
			int s = value;
			if(s>=rampRange) return outputRange;
			
			return (s*outputRange) / rampRange;
		}
		
		public static int RampDown(int value, int outputRange, int rampRange) {
			return outputRange-RampUp(value,outputRange,rampRange);
		}
		
	}
}
