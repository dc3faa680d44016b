namespace CsGL.OpenGL
{
	/// <summary>
	/// A 2D texture object. Only named as a type; nothing here calls a member of it.
	/// </summary>
	public class OpenGLTexture2D
	{
	}
}
