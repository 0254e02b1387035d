// Stand-in for EvlevexMQProcessor.dll, the client of the bank's MQ queue manager and the core-banking host behind it,
// which can't be had here.
namespace EvlevexMQProcessor
{
    public class EvlevexMQProcessorCls
    {
    }
}
