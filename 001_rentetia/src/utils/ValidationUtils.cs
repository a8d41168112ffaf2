using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace rentetia.utils
{
    public static class ValidationUtils
    {
        public static bool IsValid<T>(this T obj, ref Dictionary<String, String> errors)
        {
            var context = new ValidationContext(obj, null, null);
            var validationResults = new List<ValidationResult>();
            Validator.TryValidateObject(obj, context, validationResults, validateAllProperties: true);

            // A null dictionary is created only when errors exist; a caller's non-null dictionary
            // is appended to.
            if (validationResults.Count > 0 && errors == null)
                errors = new Dictionary<string, String>(validationResults.Count);

            foreach (var vR in validationResults)
            {
                // Only the first member name is used, so two errors on one property throw on the
                // duplicate key; a result with no member names also throws.
                errors.Add(vR.MemberNames.First(), vR.ErrorMessage);
            }

            if (validationResults.Count > 0)
                return false;

            return true;
        }
    }
}
