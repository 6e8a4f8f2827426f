/*
 * Keeps one TFuzzyValue per scoring criterion, each bound at construction to a fixed function
 * type, and lets callers update any one of them by criterion. Results are read back from the
 * matching field's Value.
 */
using ScheduleDataModel;
using System.Collections.Generic;

namespace Dorlevel.Schedule
{
    public class TFuzzyValueList
    {
        /// <summary>
        /// Each field's Value persists between calls. It is overwritten only when a later
        /// calculation for that criterion finds a containing range.
        /// </summary>
        public TFuzzyValue fvLessThanForProdResource, fvGreaterThanForMachine, fvLessThanForSetuptime, 
            fvLessThanForTardiness, fvGreaterThanForTardiness, fvLessThanForRemainingHours, fvLessThanForAvailableTime;
        
        /// <summary>
        /// Machine and one of the two tardiness values use the greater-than shape, going from
        /// AlfaLower at a range's Lower bound to AlfaUpper at its Upper bound. The other five use
        /// the less-than shape, which runs the opposite way.
        /// </summary>
        public TFuzzyValueList() {
            fvLessThanForProdResource = new TFuzzyValue(TFuzzyFunctionType.fftLessThan, TFuzzyValueFor.fvfLessThanProdResource);
            fvGreaterThanForMachine = new TFuzzyValue(TFuzzyFunctionType.fftGreaterThan, TFuzzyValueFor.fvfGreaterThanMachine);
            fvLessThanForSetuptime = new TFuzzyValue(TFuzzyFunctionType.fftLessThan, TFuzzyValueFor.fvfLessThanSetupTime);
            fvLessThanForTardiness = new TFuzzyValue(TFuzzyFunctionType.fftLessThan, TFuzzyValueFor.fvfLessThanTardiness);
            fvGreaterThanForTardiness = new TFuzzyValue(TFuzzyFunctionType.fftGreaterThan, TFuzzyValueFor.fvfGreaterThanTardiness);
            fvLessThanForRemainingHours = new TFuzzyValue(TFuzzyFunctionType.fftLessThan, TFuzzyValueFor.fvfLessThanForRemainingHours);
            fvLessThanForAvailableTime = new TFuzzyValue(TFuzzyFunctionType.fftLessThan, TFuzzyValueFor.fvfLessThanForAvailableTime);
        }

        /// <summary>
        /// The caller supplies the parameter list for each call, so different criteria can use
        /// different ranges. A criterion without a case here updates nothing.
        /// </summary>
        public void Calculate(List<FuzzyParameter> FuzzyParameters, TFuzzyValueFor fvf, double Input)
        {
             switch (fvf) {
                case TFuzzyValueFor.fvfLessThanProdResource:
                    fvLessThanForProdResource.CalculateFuzzyValue(FuzzyParameters, Input);
                    break;
                case TFuzzyValueFor.fvfGreaterThanMachine:
                    fvGreaterThanForMachine.CalculateFuzzyValue(FuzzyParameters, Input);
                    break;
                 case TFuzzyValueFor.fvfLessThanSetupTime:
                    fvLessThanForSetuptime.CalculateFuzzyValue(FuzzyParameters, Input);
                    break;
                 case TFuzzyValueFor.fvfLessThanTardiness:
                    fvLessThanForTardiness.CalculateFuzzyValue(FuzzyParameters, Input);
                    break;
                 case TFuzzyValueFor.fvfGreaterThanTardiness:
                    fvGreaterThanForTardiness.CalculateFuzzyValue(FuzzyParameters, Input);
                    break;
                 case TFuzzyValueFor.fvfLessThanForRemainingHours:
                    fvLessThanForRemainingHours.CalculateFuzzyValue(FuzzyParameters, Input);
                    break;
                 case TFuzzyValueFor.fvfLessThanForAvailableTime:
                    fvLessThanForAvailableTime.CalculateFuzzyValue(FuzzyParameters, Input);
                    break;
             }
        }
    }
}
