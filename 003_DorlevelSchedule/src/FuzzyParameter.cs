/*
 * Holds one range of a piecewise fuzzy function and maps a value inside it to a degree by linear
 * interpolation between AlfaLower and AlfaUpper.
 */
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class FuzzyParameter
    {
        public double Alfa, AlfaLower, AlfaUpper;
        public long Lower, Upper;
        public FuzzyParameter(double pAlfa, double pAlfaLower, double pAlfaUpper, long pLower, long pUpper) {
            Alfa = pAlfa;
            AlfaLower = pAlfaLower;
            AlfaUpper = pAlfaUpper;
            Lower = pLower;
            Upper = pUpper;
        }

        public double CalculateFuzzyValue(TFuzzyFunctionType FunctionType, long Value) {
            double Result = 0.0;
            switch (FunctionType)
            {
                // Falls from AlfaUpper at Lower to AlfaLower at Upper. With Lower 0, Upper 10,
                // AlfaLower 0.2, AlfaUpper 1.0 and Value 4, the result is 0.2 + 0.8 × 0.6 = 0.68.
                case TFuzzyFunctionType.fftLessThan:
                    if (Upper != Lower) // paydanın sıfır olmadığından emin olmak için
                        Result = AlfaLower + (AlfaUpper - AlfaLower) * ((double)(Upper - Value) / (Upper - Lower));
                    else Result = Alfa;
                    break;
                case TFuzzyFunctionType.fftGreaterThan:
                    if (Upper != Lower) // paydanın sıfır olmadığından emin olmak için
                        Result = AlfaLower + (AlfaUpper - AlfaLower) * ((double)(Value - Lower) / (Upper - Lower));
                    else Result = Alfa;
                    break;
                // Other function types give 0.0, and values outside the range are not clamped
                // here.
                default:
                    break;
            }
            return Result;
        }
    }
}
