namespace SelbeRix.Common
{
    /// <summary>Told by AppService whenever the consent state changes; reads the new state from it.</summary>
    public interface IGDPRObserver
    {
        void OnStateChanged();
    }
}
