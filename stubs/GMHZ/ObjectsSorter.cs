// Stand-in for the publisher SDK's ObjectsSorter, not its code: Hei is the publisher's remote switch for the gift
// panels ("2" shows them). Nothing sets it here unless the host's part does.
public class ObjectsSorter
{
    public static string Hei;
}
