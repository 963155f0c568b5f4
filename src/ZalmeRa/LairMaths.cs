namespace ZalmeRa
{
    public static class LairMaths
    {
        // A fraction, 0..1 while value runs from 0 to total.
        public static float Percentage(float value, float total)
        {
            return value / total;
        }
    }
}
