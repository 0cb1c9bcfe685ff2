// Shop items; the shop list's "no" field is cast to this.
public enum ItemKind
{
	Whip = 0,
	Continue = 1,
	Package1 = 2,
}
