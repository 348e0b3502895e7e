/// <summary>
/// A contract for objects that load, save and reset their own state.
/// </summary>
public interface IStorable
{
	void Load();
	void Save();
	void Reset();
}
