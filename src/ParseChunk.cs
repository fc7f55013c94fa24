/// <summary>
/// Holds a string chunk and a literal flag; AddChar appends one character to the chunk.
/// </summary>
public class ParseChunk
{
    public string ChunkValue { get; set; }
    public bool IsLiteral { get; set; }

    public ParseChunk(string chunkValue, bool isLiteral)
    {
        ChunkValue = chunkValue;
        IsLiteral = isLiteral;
    }

    public void AddChar(char c)
    {
        ChunkValue += c;
    }
}
