using System.Timers;

namespace Framework
{
}
