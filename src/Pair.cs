/// <summary>
/// Mutable holder for two values of possibly different types.
/// </summary>
public class Pair<T,U>
{
	public Pair(T first, U second)
	{
		First = first;
		Second = second;
	}
	public Pair()
	{

	}
	
	public T First
	{
		get;
		set;
	}
	
	public U Second
	{
		get;
		set;
	}
	 
};
