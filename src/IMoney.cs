/// <summary>
/// A coin balance that tells its listeners of every change.
/// </summary>
public interface IMoney
{
    int Money { get; set; }

    event System.Action<int> OnMoneyChanged;
}
