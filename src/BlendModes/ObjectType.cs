namespace BlendModes
{
	/// <summary>
	/// The name is the middle part of the shader path, BlendModes/{ObjectType}/{RenderMode}.
	/// </summary>
	public enum ObjectType
	{
		UIDefault,
		UIDefaultFont,
		SpriteDefault,
		MeshDefault,
		ParticleDefault,
		Unknown
	}
}
