/*
 * Defines the quiz template: it ties quiz content to the quiz editor, caps a quiz at 100
 * questions, and grades the content before progress is allowed. Validation either blocks progress,
 * asks for confirmation or passes, and leaves the message in ValidityError for the first two.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Templates {
    public class QuizTemplate : Template {
            /// <summary>
            /// Upper bound shared by the editor setup and the item-range check, so both enforce the
            /// same limit.
            /// </summary>
            private const int maxQuestionCount=100;

            public override int TemplateId {
                get { return Quiz; }
            }

            protected override System.Type ContentDataType {
                get { return typeof(QuizData); }
            }

            public override System.Type ContentEditorType {
                get { return typeof(IQuizEditor); }
            }

            public override void ConfigureContentEditor(IContentEditor editor) {
                // A direct cast, so passing an editor that does not implement IQuizEditor throws
                // InvalidCastException.
                var quizEditor=(IQuizEditor)editor;
                quizEditor.ContentData=ContentData;
                quizEditor.Questions=ContentData.Items;
                quizEditor.MaxQuestionCount=maxQuestionCount;
                quizEditor.ImageBank=ImageBankEnum.MediumQuality;
            }

            public override ValidityEnum ValidityStatus {
                get {
                    // Question count must lie in 1..100; a failing range result is returned as is,
                    // before any answer checks run.
                    var result=GetItemRangeValidityStatus(1, maxQuestionCount);
                    if(result!=ValidityEnum.OK) { return result; }
                    bool anyNoCorrectAnswers=false;
                    foreach(var item in ContentData.Items) {
                        bool anyItemContinuity=false;
                        bool anyCheckedCorrect=false;
                        int count=0;
                        foreach(var subitem in item.Items) {
                            // Answers must be filled from the top with blanks only at the end: [A,
                            // blank, B] blocks on reaching B, while [A, B, blank] counts 2 and
                            // passes.
                            if(subitem.IsParentEmpty) {
                                anyItemContinuity=true;
                            }
                            else {
                                count++;
                                if(anyItemContinuity) {
                                    ValidityError = Resources.MessageValidationContinuousAnswers;
                                    return ValidityEnum.BlockProgress;
                                }
                            }
                            // Checked state counts even on a blank answer.
                            if(subitem.IsChecked) {
                                anyCheckedCorrect=true;
                            }
                        }
                        // Tested after the whole answer list, so a question with one filled answer
                        // blocks progress.
                        if(count<2) {
                            ValidityError = string.Format(Resources.MessageValidationAnswersPerQuestion, 2);
                            return ValidityEnum.BlockProgress;
                        }
                        // Only recorded here, so a blocking error on a later question still wins
                        // over the confirmation below.
                        if(!anyCheckedCorrect) {
                            anyNoCorrectAnswers=true;
                        }
                    }
                    if(anyNoCorrectAnswers) {
                        ValidityError = Resources.MessageValidationNoneCorrect;
                        return ValidityEnum.RequiresConfirmation;
                    }
                    return ValidityEnum.OK;
                }
            }
        
        public override bool MakeEntryModesCompatibleWithData() {
            // Delegates to the helper with EquationOrTextAndImage for both mode arguments and
            // returns its result.
            return EntryModeHelper.MakeCompatibleWith(ContentDatas.EntryModeEnum.EquationOrTextAndImage,ContentDatas.EntryModeEnum.EquationOrTextAndImage,ContentData);
        }
    }
}
