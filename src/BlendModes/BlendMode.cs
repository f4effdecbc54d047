namespace BlendModes
{
	/// <summary>
	/// Normal first, the serialized default. A mode's name makes its shader keyword, "BM" + name.
	/// </summary>
	public enum BlendMode
	{
		Normal,
		Multiply,
		Screen,
		Overlay
	}
}
