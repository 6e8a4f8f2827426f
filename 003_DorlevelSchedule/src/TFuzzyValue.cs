/*
 * Computes and stores one fuzzy degree for a single criterion. The input is truncated to a whole
 * number, the first parameter range containing it is found, and that range's interpolation sets
 * Value using this object's fixed function type. TFuzzyValueList holds one of these per criterion
 * and routes calculations to it.
 */
using ScheduleDataModel;
using System.Collections.Generic;
using System.Linq;

namespace Dorlevel.Schedule
{
    public class TFuzzyValue
    {
        public TFuzzyFunctionType FuzzyFunctionType;
        public TFuzzyValueFor FuzzyValueFor;
        public double Value;

        public TFuzzyValue(TFuzzyFunctionType pFuzzyFunctionType, TFuzzyValueFor pFuzzyValueFor) {
            FuzzyFunctionType = pFuzzyFunctionType;
            FuzzyValueFor = pFuzzyValueFor;
            Value = 0;
        }

        /// <summary>
        /// FuzzyParams must not be null, since its Count is read. An empty list leaves Value
        /// unchanged.
        /// </summary>
        public void CalculateFuzzyValue(List<FuzzyParameter> FuzzyParams, double Input)
        {
              // Each listed criterion casts the input the same way, truncating toward zero, so 7.9
              // becomes 7 and -2.5 becomes -2. Any other criterion keeps InputInt at 0.
              long InputInt = 0;
              switch(FuzzyValueFor)
              {
                  case TFuzzyValueFor.fvfLessThanProdResource:
                      InputInt = (long) Input;
                      break;
                  case TFuzzyValueFor.fvfGreaterThanMachine:
                      InputInt = (long)Input;
                      break;
                  case TFuzzyValueFor.fvfLessThanSetupTime:
                      InputInt = (long)Input;
                      break;
                  case TFuzzyValueFor.fvfLessThanTardiness:
                      InputInt = (long)Input;
                      break;
                  case TFuzzyValueFor.fvfGreaterThanTardiness:
                      InputInt = (long)Input;
                      break;
                  case TFuzzyValueFor.fvfLessThanForRemainingHours:
                      InputInt = (long)Input;
                      break;
                  case TFuzzyValueFor.fvfLessThanForAvailableTime:
                      InputInt = (long)Input;
                      break;
              }
              // Ranges are scanned in list order and both bounds are inclusive, so with
              // overlapping ranges [0,10] then [10,20], input 10 uses the first. If no range
              // contains the input, Value keeps its previous result, which is 0 after
              // construction.
              for (int i = 0; i < FuzzyParams.Count; i++)
             {
                  FuzzyParameter par = FuzzyParams.ElementAt(i);
                  if (InputInt >= par.Lower && InputInt <= par.Upper)
                  {
                        switch (FuzzyValueFor)
                        {
                            case TFuzzyValueFor.fvfLessThanProdResource:
                                // Every listed case makes the same call; the criterion only
                                // decides whether a match updates Value.
                                this.Value = par.CalculateFuzzyValue(FuzzyFunctionType, InputInt);
                                return;
                            case TFuzzyValueFor.fvfGreaterThanMachine:
                                this.Value = par.CalculateFuzzyValue(FuzzyFunctionType, InputInt);
                                return;
                            case TFuzzyValueFor.fvfLessThanSetupTime:
                                this.Value = par.CalculateFuzzyValue(FuzzyFunctionType, InputInt);
                                return;
                            case TFuzzyValueFor.fvfLessThanTardiness:
                                this.Value = par.CalculateFuzzyValue(FuzzyFunctionType, InputInt);
                                return;
                            case TFuzzyValueFor.fvfGreaterThanTardiness:
                                this.Value = par.CalculateFuzzyValue(FuzzyFunctionType, InputInt);
                                return;
                            case TFuzzyValueFor.fvfLessThanForRemainingHours:
                                this.Value = par.CalculateFuzzyValue(FuzzyFunctionType, InputInt);
                                return;
                            case TFuzzyValueFor.fvfLessThanForAvailableTime:
                                this.Value = par.CalculateFuzzyValue(FuzzyFunctionType, InputInt);
                                return;
                            // A criterion outside the listed ones returns at the first containing
                            // range without changing Value.
                            default:
                                return;
                        }
                  }
             }
        }
    }
}
