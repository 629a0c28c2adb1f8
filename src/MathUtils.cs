/*
 * Maps an angle into 0 to 360 inclusive by adding or subtracting whole turns; -30 becomes 330, 725
 * becomes 5, and 360 stays 360.
 */
namespace Brasanix
{
    class MathUtils
    {
        public static float Clamp360(float angle)
        {
            while(angle < 0)
            {
                angle += 360;
            }
            
            while(angle > 360)
            {
                angle -= 360;
            }
            
            return angle;
        }
    }
}
