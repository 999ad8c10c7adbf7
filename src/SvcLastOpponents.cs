/*
 * Loads the recent-opponents data through the DTO base class. Refresh forces a load, and
 * CreateRequest issues GetOpponents with the base class's handlers.
 */
using UnityEngine;
using wordox.model.dto;
using network;

public class SvcLastOpponents : SvcPlayerDataDtoBase<SvcLastOpponents, OpponentsHistoryResponseDto>
{
    public static void Refresh()
    {
        Svc<SvcLastOpponents>.Instance.LoadData();
    }

    #region Data SDK Implementation

    protected override IRequest CreateRequest()
    {
        return Svc<SvcNetworkServices>.Instance.GetOpponents(
            OnDataDtoLoaded,
            OnDefaultRetryError);
    }

    #endregion
}
