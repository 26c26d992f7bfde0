/// <summary>
/// The pool of big explosions under /Buffers/BigExplosionsBuffer.
/// </summary>
public class BigExplosionsBuffer : GameObjectsBuffer<BigExplosionsBuffer>
{
}
