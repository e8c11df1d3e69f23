/// <summary>
/// State of the store: purchases are taken only when Ready.
/// </summary>
public enum StoreStatus { NotReady, Ready, Busy }
