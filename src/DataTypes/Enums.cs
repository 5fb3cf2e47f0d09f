/*
 * Enumerations naming the hardware, memory, operating-system, software and program values the
 * diagnostics work with, plus HashesChecking, the result of a file hash check, which ProgramData
 * stores and defaults to Cancel.
 */
namespace DiagnosticTools.DataTypes
{
    public enum HardData
    {
        Processor,
        RAM,
        HardDrive,
        VideoCard,
        RAMSize,
        LogicalDrive
    }

    public enum MemoryData
    {
        CommitTotal,
        CommitLimit,
        PhysicalTotal,
        PhysicalAvailable,
        ProcessCount,
        ThreadCount,
        HandlesCount
    }

    public enum OSData
    {
        Caption,
        Version,
        Bit,
        SystemDirectory,
        LocalDisks,
        TimeWithZone,
        UtcLocal,
        UtcNtp,
        Calendar
    }

    public enum SoftData
    {
        Antivirus,
        NETFrameworks,
        VS2008,
        VS2010x86,
        VS2010x64,
        VS2013x64,
        VS2013x86,
        Other,
        VS2015x86,
        VS2015x64,
        VS2017x86,    
        VS2017x64,
        VS2019x86,
        VS2019x64
    }

    public enum ZPData
    {
        User,
        ProgramsVersion
    }

    public enum HashesChecking
    {
        Ok,
        Cancel,
        Warning
    }
}
