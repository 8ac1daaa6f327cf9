/// <summary>
/// Names the four directions an input button can stand for.
/// </summary>
public enum InputBtnType
{
	Up,
	Down,
	Left,
	Right
}
