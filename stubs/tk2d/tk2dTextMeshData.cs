// Stand-in for 2D Toolkit's tk2dTextMeshData: the serialized settings of a text mesh. Nothing of it is used; the project derives its own kind from it.
[System.Serializable]
public class tk2dTextMeshData
{
}
