/// <summary>
/// Member names are the Android permission names after "android.permission.".
/// </summary>
public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE,
}
