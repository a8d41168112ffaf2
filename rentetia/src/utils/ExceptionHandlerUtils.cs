/*
 * Turns a DbEntityValidationException into one string, with a header per failing entity naming its
 * runtime type and tracking state, followed by one entry per property error.
 */
using System;
using System.Text;
using System.Linq;
using System.Data.Entity.Validation;

namespace rentetia.utils
{
    class ExceptionHandlerUtils
    {

        public static string getDbEntityValidationExceptionDescription(DbEntityValidationException e)
        {
            StringBuilder sBuilder = new StringBuilder();

            foreach (var eve in e.EntityValidationErrors)
            {
                var header = String.Format("Entity of type \"{0}\" in state \"{1}\" has the following validation errors:",
                   eve.Entry.Entity.GetType().Name, eve.Entry.State);
                // Append adds no separator, so headers and error lines run together without
                // breaks.
                sBuilder.Append(header);
                foreach (var ve in eve.ValidationErrors)
                {
                    var bodyLine = String.Format(
                        "- Property: \"{0}\", Error: \"{1}\"",
                        ve.PropertyName, ve.ErrorMessage);
                    sBuilder.Append(bodyLine);
                }
            }

            // With no entity validation errors, the result is an empty string.
            return sBuilder.ToString();

        }
    }
}
