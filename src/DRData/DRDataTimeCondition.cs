using System;

namespace DRData
{
    public abstract class DRDataTimeCondition
    {
        /// <summary>
        /// Tells GetPeriodBoundary whether to return the start or the end of the period containing
        /// the query time.
        /// </summary>
        public enum EPeriodBoundaryType
        {
            Start = 0,
            End = 1
        }
        
        // Encapsulate the time condition type in an instance property for easy access
        public ETimeConditionType Type
        {
            get;
            // Only subclasses can reassign Type after the constructor sets it; other code only
            // reads it.
            protected set;
        }

        public DRDataTimeCondition(ETimeConditionType type)
        {
            Type = type;
        }

        // Method to check if the time condition is met for a given query time
        public abstract bool IsConditionMet(DateTime queryTime);
        
        // Method to get the period boundary for the given time 
        public abstract Nullable<DateTime> GetPeriodBoundary(DateTime queryTime, EPeriodBoundaryType boundaryType);
        
        // Method to get a string representation of the time condition
        public abstract override string ToString();
    }
}
