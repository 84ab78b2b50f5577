/// <summary>
/// Spinner zoom choice: ZoomToObjects (zero) or DontMoveCamera.
/// </summary>
internal enum SpinnerZoomEnum
{
    ZoomToObjects = 0,
    DontMoveCamera = 1,
}
