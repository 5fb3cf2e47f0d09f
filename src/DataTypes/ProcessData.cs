/*
 * Holds a snapshot of one process: its id, name, size and CPU figure, plus optional details that
 * are set after construction.
 */
using System.Linq;

namespace DiagnosticTools.DataTypes
{
    public class ProcessData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Size { get; set; }
        public double CPU { get; set; }
        public string MainModulesPath { get; set; }
        public int ThreadCount { get; set; }
        public int HandleCount { get; set; }
        public string[] Args { get; set; }
        public string Priority { get; set; }

        public ProcessData(int id, string name, double size, double cpu)
        {
            this.Id = id;
            this.Name = name;
            this.Size = size;
            this.CPU = cpu;
        }

        public string ArgsToString()
        {
            // The constructor does not set Args, so it stays null until assigned; once set, {"-a",
            // "x"} joins to "-a x".
            if(this.Args == null) return string.Empty;

            return string.Join(" ", this.Args);
        }
    }
}
