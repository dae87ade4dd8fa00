/// <summary>
/// Callbacks handed between units, the manager and the store.
/// </summary>
public delegate void Delegate_Void();
public delegate void Delegate_Void_SetInt(int _value);
