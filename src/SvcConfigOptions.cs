/*
 * Keeps the config options DTO for the logged-in player, using the shared player-data lifecycle to
 * fetch it from the network service and exposing Refresh to force a reload.
 */
using network;
using wordox.model.dto;

public class SvcConfigOptions : SvcPlayerDataDtoBase<SvcConfigOptions, ConfigOptionsDto>
{
    public override void Start()
    {
        base.Start();
        // Turning off _updatable makes FixedUpdate return at once, so loads start only on login,
        // through Refresh, or through GetDataNowOrLater.
        _updatable = false;
    }

    protected override string GetLogColor()
    {
        return "olive";
    }

    protected override double ExpirationTime
    {
        get { return Svc<SvcConfigManager>.Instance.PlayerInventoryRefreshTimeNotif; }
    }

    public static void Refresh()
    {
        SvcConfigOptions.Instance.LoadData();
    }

    public void RemoveData()
    {
        ClearData();
    }

    protected override IRequest CreateRequest()
    {
        return SvcNetworkServices.Instance.GetConfigOptions(OnDataDtoLoaded, OnDefaultRetryError);
    }
}
