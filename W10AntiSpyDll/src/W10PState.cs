namespace W10AntiSpyDll
{
  /// <summary>
  /// The state of an ActionObject as read from the registry, or the error that stopped the read.
  /// </summary>
  public class W10PState
  {
    public enum Status
    {
      ON,
      OFF,
      OK,
      CRIPPLIED,
      NOT_FOUND,
      USER_LEVEL_ERROR,
      WINDOWS_VERSIONS_NOT_MATCHING
    }

    public Status status;

    public W10PState(Status status)
    {
      this.status = status;
    }
  }
}
