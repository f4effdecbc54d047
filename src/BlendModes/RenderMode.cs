namespace BlendModes
{
	/// <summary>
	/// Grab first, the serialized default. The name is the last part of the shader path.
	/// </summary>
	public enum RenderMode
	{
		Grab,
		Framebuffer
	}
}
