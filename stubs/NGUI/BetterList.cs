// Stand-in for the NGUI interface library: BetterList<T>, of which the project only names the comparison delegate.
public class BetterList<T>
{
    public delegate int CompareFunc(T left, T right);
}
