// Stand-in for the CLR debugger engine's CorMetadata layer: StackTracer imports the namespace and
// uses nothing of it.
namespace Microsoft.Samples.Debugging.CorMetadata
{
}
