namespace Global
{
    /// <summary>
    /// Program-wide switches set by the program that uses the library.
    /// </summary>
    public static class Variables
    {
        /// <summary>
        /// Turns every Benchmark method on; off until the program sets it.
        /// </summary>
        public static bool IsBenchmark { get; set; }
    }
}
