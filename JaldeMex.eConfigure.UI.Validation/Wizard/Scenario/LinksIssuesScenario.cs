/*
 * Runs a guided wizard for diagnosing a link between two devices. The steps form a graph of
 * WizardStep objects joined by answer-keyed NextSteps. The user picks a tool, identifies a source
 * device, then picks a tool again and identifies an actuator device. An automatic step then looks
 * both devices up in the current installation and compares their link ids. That check leads either
 * to a not-connected message, or to a bus-monitoring step whose observed traffic chooses between
 * two diagnosis messages. Each identification step opens its tool by publishing an
 * OpenToolEventMessage and gets devices back by subscribing to ToolResultEventMessage. The
 * identified devices travel forward through the PreviousResults and StepResults properties of
 * later steps.
 */
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Validation.Event;
using JaldeMex.Omega.UI.Validation.Model;
using JaldeMex.Omega.UI.Validation.Resources;
using JaldeMex.Omega.UI.Validation.Wizard.Model;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;
using System;
using System.Linq;

namespace JaldeMex.Omega.UI.Validation.Wizard.Scenario
{
    /// <summary>
    /// Links issue wizard scenario 
    /// </summary>
    public class LinksIssuesScenario : WizardScenario
    {
        #region Members

        /// <summary>
        /// Current installation
        /// </summary>
        private readonly Welsaria.Omega.Core.Model.Installation installation;

        /// <summary>
        /// Step 1 - Select source device
        /// </summary>
        private readonly WizardStep step1_Source = null;

        /// <summary>
        /// Step 2 - Identify source device with programming tool
        /// </summary>
        private readonly WizardStep step2_Prog = null;

        /// <summary>
        /// Step 2 - Identify source device with bus tool
        /// </summary>
        private readonly WizardStep step2_Bus = null;


        /// <summary>
        /// Step 3 - Select actuator device
        /// </summary>
        private readonly WizardStep step3_Actuator = null;

        /// <summary>
        /// Step 4 - Identify actuator devece with programming tool
        /// </summary>
        private readonly WizardStep step4_Prog = null;

        /// <summary>
        /// Step 4 - Identify actuator devece with bus tool
        /// </summary>
        private readonly WizardStep step4_Bus = null;

        /// <summary>
        /// Step 5 - Test if source and actuator are identified
        /// </summary>
        private readonly WizardStep step5_Test = null;

        /// <summary>
        /// Step 6 - Selected sorce and actuator are connected
        /// </summary>
        private readonly WizardStep step6_Connected = null;

        /// <summary>
        /// Step 6 - Selected sorce and actuator are not connected
        /// </summary>
        private readonly WizardStep step6_NotConnected = null;

        /// <summary>
        /// Step 7 - Selected actuator appears as a source
        /// </summary>
        private readonly WizardStep step7_Source = null;

        /// <summary>
        /// Step 7 - Selected actuator appears as a actuator
        /// </summary>
        private readonly WizardStep step7_Actuator = null;



        #endregion

        #region Initialization

        /// <summary>
        /// Initialize scenario
        /// </summary>
        public LinksIssuesScenario()
            : base()
        {
            // Get current installation
            this.installation = ProjectManagerService.CurrentProject.Installation;

            // Set title
            this.Title = Resources_Validation.scenarioLinksIssuesTitle;

            #region Initialize steps

            // Entry step: the user chooses a programming or bus tool for finding the source, and
            // selecting this step publishes a message that closes every open tool.
            step1_Source = new WizardStep()
            {
                Id = 1,
                AnswerType = AnswerType.ProgBusTools,
                Tool = DiagnosticToolType.None,
                IsUserInteration = true,
                Header = Resources_Validation.scenarioLinksIssuesSelectToolHeader1,
                Action = Resources_Validation.scenarioLinksIssuesSelectToolAction1,
                OnStepSelected = () => OnStepToolSelectionSelected(),
                OnAnswerSelected = (answer) => OnStep1SourceAnswerSelected(answer),
            };

            // Identifies the source with the line identification tool; ids 21 and 22 mark the two
            // variants of step 2 that both lead to step 3.
            step2_Prog = new WizardStep()
            {
                Id = 21,
                AnswerType = AnswerType.Next,
                Tool = DiagnosticToolType.IdentificationLine,
                IsUserInteration = true,
                Header = Resources_Validation.scenarioLinksIssuesSourceIdentificationHeader,
                Action = Resources_Validation.scenarioLinksIssuesDeviceIdentificationAction,
                OnStepSelected = () => OnStep2ProgSelected()
            };

            // Bus-tool variant of the source identification; it differs from step2_Prog only in
            // its tool type and action text, and its result handler uses the bus-specific "too
            // many devices" message.
            step2_Bus = new WizardStep()
            {
                Id = 22,
                AnswerType = AnswerType.Next,
                Tool = DiagnosticToolType.IdentificationBus,
                IsUserInteration = true,
                Header = Resources_Validation.scenarioLinksIssuesSourceIdentificationHeader,
                Action = Resources_Validation.scenarioLinksIssuesDeviceBusIdentificationAction,
                OnStepSelected = () => OnStep2BusSelected()
            };

            // Same tool choice as step 1 but for the actuator; its answer handler also forwards
            // the source device to whichever step 4 variant is chosen.
            step3_Actuator = new WizardStep()
            {
                Id = 3,
                AnswerType = AnswerType.ProgBusTools,
                Tool = DiagnosticToolType.None,
                IsUserInteration = true,
                Header = Resources_Validation.scenarioLinksIssuesSelectToolHeader2,
                Action = Resources_Validation.scenarioLinksIssuesSelectToolAction2,
                OnAnswerSelected = (answer) => OnStep3ActuatorAnswerSelected(answer),
                OnStepSelected = () => OnStepToolSelectionSelected()
            };

            // Identifies the actuator with the line tool; its handler appends the actuator to the
            // source carried in PreviousResults and hands both on to step 5.
            step4_Prog = new WizardStep()
            {
                Id = 41,
                AnswerType = AnswerType.Next,
                Tool = DiagnosticToolType.IdentificationLine,
                IsUserInteration = true,
                Header = Resources_Validation.scenarioLinksIssuesActuatorIdentificationHeader,
                Action = Resources_Validation.scenarioLinksIssuesDeviceIdentificationAction,
                OnStepSelected = () => OnStep4ProgSelected()
            };

            // Bus-tool variant of the actuator identification, built like step4_Prog apart from
            // the tool type, action text and "too many devices" message.
            step4_Bus = new WizardStep()
            {
                Id = 42,
                AnswerType = AnswerType.Next,
                Tool = DiagnosticToolType.IdentificationBus,
                IsUserInteration = true,
                Header = Resources_Validation.scenarioLinksIssuesActuatorIdentificationHeader,
                Action = Resources_Validation.scenarioLinksIssuesDeviceBusIdentificationAction,
                OnStepSelected = () => OnStep4BusSelected()
            };

            // Automatic step with no header or action text: it only computes NextStep from the two
            // identified devices.
            step5_Test = new WizardStep()
            {
                Id = 5,
                IsUserInteration = false,
                Tool = DiagnosticToolType.None,
                AnswerType = AnswerType.YesNo,
                OnStepSelected = () => OnStep5ConnectedSelected()
            };

            // Reached when the two devices share a link id; it runs bus monitoring, and the
            // monitored devices decide which diagnosis step follows.
            step6_Connected = new WizardStep()
            {
                Id = 61,
                IsUserInteration = true,
                Tool = DiagnosticToolType.BusMonitoring,
                AnswerType = AnswerType.Triggered,
                Header = Resources_Validation.scenarioLinksIssuesConnectedDevicesHeader,
                Action = Resources_Validation.scenarioLinksIssuesConnectedAction,
                OnStepSelected = () => OnStep6ConnectSelected(),
                OnAnswerSelected = (answer) => OnStep6ConnectedAnswerSelected(answer),
            };

            // Terminal step with no NextSteps and no OnStepSelected handler, so it publishes no
            // tool message of its own.
            step6_NotConnected = new WizardStep()
            {
                Id = 62,
                IsUserInteration = true,
                Tool = DiagnosticToolType.None,
                AnswerType = AnswerType.Ok,
                Header = Resources_Validation.scenarioLinksIssuesDiagnosisHeader,
                Action = Resources_Validation.scenarioLinksIssuesNotConnectedAction,
            };

            // Both diagnosis steps reuse id 71 and differ only in their action text; neither has
            // NextSteps, so each ends the wizard.
            step7_Source = new WizardStep()
            {
                Id = 71, // 2 steps (source || actuator) Different texts but same step
                IsUserInteration = true,
                Tool = DiagnosticToolType.None,
                AnswerType = AnswerType.Ok,
                Header = Resources_Validation.scenarioLinksIssuesDiagnosisHeader,
                Action = Resources_Validation.scenarioLinksIssuesDiagnosisSourceAction,
                OnStepSelected = () => OnDiagnosisStepSelected()
            };

            // Shown when monitored traffic includes one of the two identified devices; step 6 puts
            // the actuator (second device) into its StepResults.
            step7_Actuator = new WizardStep()
            {
                Id = 71,
                IsUserInteration = true,
                Tool = DiagnosticToolType.None,
                AnswerType = AnswerType.Ok,
                Header = Resources_Validation.scenarioLinksIssuesDiagnosisHeader,
                Action = Resources_Validation.scenarioLinksIssuesDiagnosisActuatorAction,
                OnStepSelected = () => OnDiagnosisStepSelected()
            };

            // Add different links
            step1_Source.NextSteps.Add(AnswerType.ProgTool, step2_Prog);
            // Each NextSteps dictionary maps an answer to a step, so one step can branch per
            // answer while the handlers choose NextStep from it; adding the same answer twice to
            // one dictionary would throw.
            step1_Source.NextSteps.Add(AnswerType.BusTool, step2_Bus);

            // Both source identification variants converge on the same actuator tool-selection
            // step.
            step2_Prog.NextSteps.Add(AnswerType.Next, step3_Actuator);
            // Both branches lead to the same step3_Actuator object, so whichever handler last
            // succeeds sets its PreviousResults.
            step2_Bus.NextSteps.Add(AnswerType.Next, step3_Actuator);

            // The actuator tool choice branches the same way as step 1, keyed by ProgTool and
            // BusTool.
            step3_Actuator.NextSteps.Add(AnswerType.ProgTool, step4_Prog);
            // Bus-tool branch for the actuator, taken by OnStep3ActuatorAnswerSelected when the
            // answer is BusTool.
            step3_Actuator.NextSteps.Add(AnswerType.BusTool, step4_Bus);

            // Both actuator identification variants feed the automatic link test.
            step4_Prog.NextSteps.Add(AnswerType.Next, step5_Test);
            // Both step 4 branches write into the same step5_Test.PreviousResults.
            step4_Bus.NextSteps.Add(AnswerType.Next, step5_Test);

            // Yes means the two installation devices share at least one link id.
            step5_Test.NextSteps.Add(AnswerType.Yes, step6_Connected);
            // No means they share no link id; this branch ends in a plain diagnosis message.
            step5_Test.NextSteps.Add(AnswerType.No, step6_NotConnected);

            // Yes is chosen when a monitored device matches one of the two identified addresses.
            step6_Connected.NextSteps.Add(AnswerType.Yes, step7_Actuator);
            // No is chosen when monitoring captured nothing or no captured address matches; that
            // includes the case where monitoring never reported.
            step6_Connected.NextSteps.Add(AnswerType.No, step7_Source);

            #endregion Initialize steps

            // Set starting step
            StartingStep = step1_Source;
        }

        #endregion Initialization

        #region Events

        /// <summary>
        /// Called when ANY tool step is selected
        /// </summary>
        private void OnStepToolSelectionSelected()
        {
            // Send message to close all tools
            EventAggregator.Instance.Publish(new OpenToolEventMessage() { Tool = DiagnosticToolType.None });
        }

        /// <summary>
        /// Answer of step 1
        /// </summary>
        /// <param name="answer"></param>
        private void OnStep1SourceAnswerSelected(AnswerType answer)
        {
            // Picks the branch for the chosen tool; any other answer leaves NextStep unchanged.
            if (answer == AnswerType.BusTool)
            {
                // The lookup uses the key added in the constructor, so it cannot miss for BusTool.
                step1_Source.NextStep = step1_Source.NextSteps[AnswerType.BusTool];
            }
            else if (answer == AnswerType.ProgTool)
            {
                // Programming-tool branch; keyed by the same ProgTool entry registered in the
                // constructor.
                step1_Source.NextStep = step1_Source.NextSteps[AnswerType.ProgTool];
            }
        }

        /// <summary>
        /// Answer of step 3
        /// </summary>
        /// <param name="answer"></param>
        private void OnStep3ActuatorAnswerSelected(AnswerType answer)
        {
            // Same tool branching as step 1, applied to the actuator.
            if (answer == AnswerType.BusTool)
            {
                // Bus-tool branch to step4_Bus.
                step3_Actuator.NextStep = step3_Actuator.NextSteps[AnswerType.BusTool];
            }
            else if (answer == AnswerType.ProgTool)
            {
                // Programming-tool branch to step4_Prog.
                step3_Actuator.NextStep = step3_Actuator.NextSteps[AnswerType.ProgTool];
            }
            // Forwards the source device found in step 2, so that step 4 can prepend it to the
            // actuator and build the [source, actuator] pair.
            step3_Actuator.NextStep.PreviousResults = step3_Actuator.PreviousResults;
        }

        /// <summary>
        /// Called when step selected
        /// </summary>
        private void OnStep2ProgSelected()
        {
            // Send message to update view
            EventAggregator.Instance.Publish(new OpenToolEventMessage() { Tool = step2_Prog.Tool });

            //Results come back through this
            step2_Prog.ResultToken = EventAggregator.Instance.Subscribe<ToolResultEventMessage>(
                (message) =>
                {
                    // Results hold the devices reported by the identification tool; exactly one
                    // known device is needed to continue.
                    var results = message.Results;

                    // No device reported: the step shows a message and keeps its NextStep, so the
                    // wizard stays on this step until a later result succeeds.
                    if (results.Count == 0)
                    {
                        // Plain resource text with nothing to format, unlike the two branches
                        // below.
                        step2_Prog.Result = Resources_Validation.scenarioLinksIssuesNoDeviceFound;
                        return;
                    }
                    else if (results.Count > 1)
                    {
                        // The count is formatted into the message, so a report of 3 devices yields
                        // the text with 3 filled in.
                        step2_Prog.Result = String.Format(Resources_Validation.scenarioLinksIssuesToManyDevicesFound, results.Count);
                        return;
                    }
                    else if (((BusDevice)results[0]).IsUnknown)
                    {
                        // Each item is cast to BusDevice, which throws InvalidCastException for
                        // any other type; an unknown device is rejected and its address is shown.
                        step2_Prog.Result = String.Format(Resources_Validation.scenarioLinksIssuesUnknownFound, ((BusDevice)results[0]).Address);
                        return;
                    }

                    // Clear result
                    step2_Prog.Result = string.Empty;

                    // Set step resulst (for next step (retrieve in UI))
                    step2_Prog.StepResults = results;
                    // Stores the single source device on step 3, which later copies it to step 4
                    // in OnStep3ActuatorAnswerSelected.
                    step3_Actuator.PreviousResults = results;

                    // Go to next step
                    step2_Prog.NextStep = step2_Prog.NextSteps[AnswerType.Next];
                });
        }

        /// <summary>
        /// Called when step selected
        /// </summary>
        private void OnStep2BusSelected()
        {
            // Send message to update view
            EventAggregator.Instance.Publish(new OpenToolEventMessage() { Tool = step2_Bus.Tool });

            //Results come back through this
            step2_Bus.ResultToken = EventAggregator.Instance.Subscribe<ToolResultEventMessage>(
                (message) =>
                {
                    // Same validation as OnStep2ProgSelected, for results from the bus
                    // identification tool.
                    var results = message.Results;

                    // An empty report sets the "no device" message and leaves NextStep as it was.
                    if (results.Count == 0)
                    {
                        // Shared "no device" text; only the "too many" message differs from the
                        // programming-tool variant.
                        step2_Bus.Result = Resources_Validation.scenarioLinksIssuesNoDeviceFound;
                        return;
                    }
                    else if (results.Count > 1)
                    {
                        // Uses the bus-specific "too many devices" text, with the device count
                        // formatted in.
                        step2_Bus.Result = String.Format(Resources_Validation.scenarioLinksIssuesBusToManyDevicesFound, results.Count);
                        return;
                    }
                    else if (((BusDevice)results[0]).IsUnknown)
                    {
                        // Rejects a single unknown device and reports its address.
                        step2_Bus.Result = String.Format(Resources_Validation.scenarioLinksIssuesUnknownFound, ((BusDevice)results[0]).Address);
                        return;
                    }

                    // Clear result
                    step2_Bus.Result = string.Empty;

                    // Set step resulst (for next step (retrieve in UI))
                    step2_Bus.StepResults = results;
                    // Hands the source device to step 3, exactly as the programming-tool variant
                    // does.
                    step3_Actuator.PreviousResults = results;

                    // Go to next step
                    step2_Bus.NextStep = step2_Bus.NextSteps[AnswerType.Next];
                });
        }

        /// <summary>
        /// Called when step selected
        /// </summary>
        private void OnStep4ProgSelected()
        {
            // Send message to update view
            EventAggregator.Instance.Publish(new OpenToolEventMessage() { Tool = step4_Prog.Tool });

            //Results come back through this
            step4_Prog.ResultToken = EventAggregator.Instance.Subscribe<ToolResultEventMessage>(
                (message) =>
                {
                    // Validates the actuator the same way the step 2 handlers validate the source.
                    var results = message.Results;

                    // Empty report: shows the message and leaves NextStep unchanged.
                    if (results.Count == 0)
                    {
                        // Same "no device" text as the source identification steps.
                        step4_Prog.Result = Resources_Validation.scenarioLinksIssuesNoDeviceFound;
                        return;
                    }
                    else if (results.Count > 1)
                    {
                        // Device count formatted into the programming-tool "too many" message.
                        step4_Prog.Result = String.Format(Resources_Validation.scenarioLinksIssuesToManyDevicesFound, results.Count);
                        return;
                    }
                    else if (((BusDevice)results[0]).IsUnknown)
                    {
                        // A single unknown device is rejected, and its address is put into the
                        // message.
                        step4_Prog.Result = String.Format(Resources_Validation.scenarioLinksIssuesUnknownFound, ((BusDevice)results[0]).Address);
                        return;
                    }

                    // Clear result
                    step4_Prog.Result = string.Empty;

                    // Set step resulst (for next step (retrieve in UI))
                    step4_Prog.StepResults = results;
                    // PreviousResults holds the source, so concatenating gives [source, actuator];
                    // step 5 and step 6 rely on index 0 being the source and index 1 the actuator.
                    step5_Test.PreviousResults = step4_Prog.PreviousResults.Concat(results).ToList();

                    // Go to next step
                    step4_Prog.NextStep = step4_Prog.NextSteps[AnswerType.Next];
                });
        }

        /// <summary>
        /// Called when step selected
        /// </summary>
        private void OnStep4BusSelected()
        {
            // Send message to update view
            EventAggregator.Instance.Publish(new OpenToolEventMessage() { Tool = step4_Bus.Tool });

            //Results come back through this
            step4_Bus.ResultToken = EventAggregator.Instance.Subscribe<ToolResultEventMessage>(
                (message) =>
                {
                    // Bus-tool counterpart of OnStep4ProgSelected, with the same checks.
                    var results = message.Results;

                    // No actuator reported: the message is set and the step does not advance.
                    if (results.Count == 0)
                    {
                        // Shared "no device" text.
                        step4_Bus.Result = Resources_Validation.scenarioLinksIssuesNoDeviceFound;
                        return;
                    }
                    else if (results.Count > 1)
                    {
                        // Bus-specific "too many devices" text with the count filled in.
                        step4_Bus.Result = String.Format(Resources_Validation.scenarioLinksIssuesBusToManyDevicesFound, results.Count);
                        return;
                    }
                    else if (((BusDevice)results[0]).IsUnknown)
                    {
                        // Unknown single device: its address is reported and the step does not
                        // advance.
                        step4_Bus.Result = String.Format(Resources_Validation.scenarioLinksIssuesUnknownFound, ((BusDevice)results[0]).Address);
                        return;
                    }

                    // Clear result
                    step4_Bus.Result = string.Empty;

                    // Set step resulst (for next step (retrieve in UI))
                    step4_Bus.StepResults = results;
                    // Builds the same [source, actuator] pair for step 5 from the bus-tool result.
                    step5_Test.PreviousResults = step4_Bus.PreviousResults.Concat(results).ToList();

                    // Go to next step
                    step4_Bus.NextStep = step4_Bus.NextSteps[AnswerType.Next];
                });
        }

        /// <summary>
        /// Called when step selected
        /// </summary>
        private void OnStep5ConnectedSelected()
        {
            // Send message to update view
            EventAggregator.Instance.Publish(new OpenToolEventMessage() { Tool = step5_Test.Tool });

            // Get previous results
            var results = step5_Test.PreviousResults.Cast<BusDevice>().ToList();

            // Check
            if (results.Count != 2) return;

            // Get bus devices from installation
            var busDevices = installation.GetBusDevices(BusType.TP);

            // Define bus device candidate 1
            var deviceCandidate1 = busDevices.FirstOrDefault(d =>
            {
                // Bus devices with no physical device can never match an identified address.
                if (d.PhysicalDevice == null) return false;

                // The cast requires the physical device to be an SModeDevice; any other type
                // throws InvalidCastException.
                var device = (Welsaria.Omega.Core.Model.SModeDevice)d.PhysicalDevice;
                // The model address is built from the line address string, a dot, then Ia, so that
                // it can be compared as text with the address reported by the tool; for example, a
                // line string L with Ia 5 gives "L.5".
                var address = LineDesigner.AddressToString(device.Line.Address) + "." + device.Ia;
                // Candidate 1 is the first installation device whose built address equals the
                // source's address.
                return results[0].Address == address;
            });

            // Define bus device candidate 2
            var deviceCandidate2 = busDevices.FirstOrDefault(d =>
            {
                // Devices without a physical device are skipped, as for candidate 1.
                if (d.PhysicalDevice == null) return false;
                // Same SModeDevice cast as for candidate 1.
                var device = (Welsaria.Omega.Core.Model.SModeDevice)d.PhysicalDevice;
                // Same address text format as candidate 1, so both lookups match the same way.
                var address = LineDesigner.AddressToString(device.Line.Address) + "." + device.Ia;
                // Candidate 2 is matched against the actuator, the second entry of the pair.
                return results[1].Address == address;
            });

            // Stop test if not found
            if (deviceCandidate1 == null || deviceCandidate2 == null) return;

            // Get links
            var links1 = deviceCandidate1.GetLinks().Select(l => l.Id);
            // Link ids of each device are compared; for example, ids {3, 7} and {7, 9} share 7, so
            // step 5 moves to step6_Connected, while {3} and {9} share none and it moves to
            // step6_NotConnected.
            var links2 = deviceCandidate2.GetLinks().Select(l => l.Id);

            // Check commons links
            step5_Test.NextStep = links1.Intersect(links2).Any()
                ? step5_Test.NextSteps[AnswerType.Yes]
                : step5_Test.NextSteps[AnswerType.No];

            // Assign previous results
            step5_Test.NextStep.PreviousResults = step5_Test.PreviousResults;
        }

        /// <summary>
        /// Called when step selected
        /// </summary>
        private void OnStep6ConnectSelected()
        {
            // Send message to update view
            EventAggregator.Instance.Publish(new OpenToolEventMessage() { Tool = step6_Connected.Tool });

            // Manage only for source (actuator = source)
            step6_Connected.StepResults = new System.Collections.Generic.List<object>(new object[] { step6_Connected.PreviousResults.FirstOrDefault() });

            //Results come back through this
            step6_Connected.ResultToken = EventAggregator.Instance.Subscribe<ToolResultEventMessage>(
                (message) =>
                {
                    // Any later ToolResultEventMessage, such as a bus monitoring report, replaces
                    // the list as a whole; only the most recent report is kept.
                    var results = message.Results;
                    // TemporaryList is read only when the user answers, in
                    // OnStep6ConnectedAnswerSelected.
                    step6_Connected.TemporaryList = results;
                });
        }

        /// <summary>
        /// Called when step selected
        /// </summary>
        private void OnStep6ConnectedAnswerSelected(AnswerType type)
        {
            // Get previous results
            var results = step6_Connected.PreviousResults.Cast<BusDevice>().ToList();

            // Check
            if (results.Count != 2) return;

            //Check if there are any results
            if (step6_Connected.TemporaryList?.Count >= 1)
            {
                // Enumerate every result
                foreach (var device in step6_Connected.TemporaryList.Cast<BusDevice>().ToList())
                {
                    // Check if the monitored device is one of the previously identified devices
                    if (results.FirstOrDefault(d => d.Address == device.Address) != null)
                    {
                        // A monitored address equal to either the source or the actuator selects
                        // step7_Actuator, and the first match stops the search.
                        step6_Connected.NextStep = step6_Connected.NextSteps[AnswerType.Yes];
                        // The actuator, index 1 of the pair, is passed on for display in the
                        // diagnosis step.
                        step6_Connected.NextStep.StepResults = new System.Collections.Generic.List<object>(new object[] { results[1] });
                        return;
                    }
                }
            }

            // Go to next step
            step6_Connected.NextStep = step6_Connected.NextSteps[AnswerType.No];
            // Reached when the list is null or empty, or when no monitored address matches; the
            // source, index 0, goes to step7_Source.
            step6_Connected.NextStep.StepResults = new System.Collections.Generic.List<object>(new object[] { results[0] });

        }

        /// <summary>
        /// Called when step selected
        /// </summary>
        private void OnDiagnosisStepSelected()
        {
            // Send message to update view
            EventAggregator.Instance.Publish(new OpenToolEventMessage() { Tool = DiagnosticToolType.None });
        }

        #endregion Events   
    }
}
