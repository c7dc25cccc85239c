namespace SELROZA.BendCalc.BendCalc.Data
{

    //The goal with these enumerations for default values is to create a generic way of defining defaults for bend calculations in this application
    public class BendCalcDefaults
    {
        /// <summary>
        /// The three fields share one shape, so each variable reads its default, step and unit from
        /// the field with the same name.
        /// </summary>
        public BendCalcVariables RecommendedDefault;
        /// <summary>
        /// Step applied when the user increases or decreases a value.
        /// </summary>
        public BendCalcVariables Increment;
        public BendCalcVariableUnits Unit;
    }


    public class BendCalcVariables //Dimensions for the tooling
    {
        public double SteelThickness;
        public double BendLength;
        /// <summary>
        /// A picker index, not a measurement.
        /// </summary>
        public int PickerDieTypeSelectedIndex;
        public double PunchRadius;
        public double DieWidth;
        public double DieEntryRadius;
        public double OpeningAngle;
        public double DieDepth; //"Other depths"
        public double DieAngle;
    }


    public class BendCalcVariableUnits //Links to global-scope BendCalcUnit enumeration
    {
        public BendCalcUnit SteelThickness;
        public BendCalcUnit BendLength;
        public BendCalcUnit PunchRadius;
        public BendCalcUnit DieWidth;
        public BendCalcUnit DieEntryRadius;
        public BendCalcUnit OpeningAngle;
        public BendCalcUnit DieDepth; //"Other depths"
        public BendCalcUnit DieAngle;
        public BendCalcUnit SpringBack;
        public BendCalcUnit MinimumDieDepth;
        public BendCalcUnit MinimumFlangeHeight;
        public BendCalcUnit PunchDepth;
        public BendCalcUnit OpeningAngleAtMaximalStroke;
        public BendCalcUnit BendForceNewtons;
        public BendCalcUnit BendForceTons;
        public BendCalcUnit BendForceTonsMeter;
    }
}
