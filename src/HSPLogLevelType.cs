/// <summary>
/// Log level choices, ordered from NONE (0) up to HIGH (3).
/// </summary>
public enum HSPLogLevelType
{
	NONE,
	LOW,
	MIDDLE,
	HIGH
}
