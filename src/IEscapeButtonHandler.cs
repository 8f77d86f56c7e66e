/// <summary>
/// Contract for objects that respond when the escape input fires.
/// </summary>
public interface IEscapeButtonHandler
{
    void OnEscape();
}
