/// <summary>
/// The axis of position, rotation or scale that CustomAnimation tweens.
/// </summary>
public enum AnimationType
{
    None,
    LocalMoveX,
    LocalMoveY,
    LocalMoveZ,
    MoveX,
    MoveY,
    MoveZ,
    LocalRotateX,
    LocalRotateY,
    LocalRotateZ,
    RotateX,
    RotateY,
    RotateZ,
    ScaleX,
    ScaleY,
    ScaleZ
}
