// Stand-in for the plug-ins that the game names in using lines only (DG.Tweening,
// DarkTonic.MasterAudio, RSG), and for the one UniRx type that TestUniRx declares.
namespace DG.Tweening
{
    internal class Placeholder
    {
    }
}

namespace DarkTonic.MasterAudio
{
    internal class Placeholder
    {
    }
}

namespace RSG
{
    internal class Placeholder
    {
    }
}

namespace UniRx
{
    public interface IObservable<T>
    {
    }
}
