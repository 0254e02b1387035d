/// <summary>
/// Holds two fixed string values as shared static read-only fields.
/// </summary>
public abstract class Constants
{
    public static readonly string BANK_ID = "589206";

    public static readonly string AMINS_GROUP_NAME = "RECONSS 9- SUPER USER";
}
