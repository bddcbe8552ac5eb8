/// <summary>
/// Stage feature type for this stage, adding nothing to StageFeatureScript.
/// </summary>
public class Stage20Feature : StageFeatureScript
{

}
