/*
 * Declares a handler with one method for wrapped triangulate messages and one for survey messages.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Mpr.Control
{
    public interface ITriangulateSurveyHandler
    {
        void HandleTriangulate(Message<TriangulateMessage> message);
        void HandleSurvey(SurveyMessage message);
    }
}
