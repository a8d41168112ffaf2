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
                // Only the first member name is used; a result with no member names is filed under
                // String.Empty, and a second error for the same key goes on a new line.
                String key = vR.MemberNames.FirstOrDefault() ?? String.Empty;
                String message;
                errors[key] = errors.TryGetValue(key, out message) ? message + Environment.NewLine + vR.ErrorMessage : vR.ErrorMessage;
            }

            if (validationResults.Count > 0)
                return false;

            return true;
        }
    }
}
