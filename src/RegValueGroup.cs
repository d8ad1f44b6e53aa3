/*
 * Three unsigned 16-bit values, one each for red, green and blue.
 */
namespace Nova.DMLayer.Object.RegValue
{
    public class RegValueGroup
    {
        public ushort Red { get; set; }
        public ushort Green { get; set; }
        public ushort Blue { get; set; }
    }
}
