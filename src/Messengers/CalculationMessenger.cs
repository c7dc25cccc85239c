/*
 * Each member's name, through ToString(), is the MessagingCenter key sent from
 * CalculationMessenger.Instance. A sender and a subscriber meet only when both use the same member
 * of this messenger, so renaming a member changes its key.
 */
namespace SELROZA.BendCalc.Messengers
{
    public class CalculationMessenger : Messenger<CalculationMessenger, CalculationMessenger.CalcMessages>
    {
        public enum CalcMessages
        {
            CALCULATION_RESULT_UPDATED,
            CALCULATION_RESULT_CANNOTBECALCULATED,
            APPRESULTSFRAMEBTNGRP_TAPPED,
            SET_LOCK,
            CALCULATION_VIEW_CHANGED,
            CALCULATION_CLIENT_RESPONSE_RESULTS_SHARED,
            CALCULATION_CLIENT_RESPONSE_ERROR,
            GET_STORED_CALCULATIONS_FROM_DEVICE_STORE,
            CLEAR_CALCULATION,
            DELETE_CALCULATION_FROM_DEVICE_STORE,
            LOAD_CALCULATION_FROM_DEVICE_STORE,
            SHARE_CALC_RESULTS
        }
    }
}
