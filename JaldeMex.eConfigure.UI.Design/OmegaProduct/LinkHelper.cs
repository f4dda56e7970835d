/*
 * Decides whether two channels, or a channel and a selected scene node, can be linked, and then
 * creates or extends links so that the floor view models and the core domain links stay in step.
 * CheckLinkCreation first sets the effective direction of bidirectional members. It then routes to
 * a node check or a product-to-product check, and the product check takes its final status from a
 * table of direction and linked state. AddOrUpdateLink acts on that status by showing dialogs,
 * creating single- or multi-floor links, or adding members, and each member addition writes both
 * to a LinkViewModel's Members and to its CoreLink through LinkDesigner. InitializeLinks rebuilds
 * the view models from the domain's links, and the remaining public helpers decide link removal
 * and number multifloor link nodes.
 */
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JaldeMex.Omega.UI.Design.Domains;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.UI.Design.Resources;

namespace JaldeMex.Omega.UI.Design.OmegaProduct
{
  /// <summary>
  /// Helper class for link management.
  /// </summary>
  public static class LinkHelper
  {
    /// <summary>
    /// Determines whether a channel is compatible and add it
    /// </summary>
    /// <param name="isNode">A boolean indicating whether the scene links selection is activated or not</param>
    /// <param name="firstMember">The first member of the new link</param>
    /// <param name="product">The product we checking compatibility</param>
    /// <param name="link">The link we search link that belongs to</param>
    public static void CheckLinkMemberCompatibility(bool isNode, ChannelViewModel firstMember, ProductViewModel product, LinkViewModel link, IList<LinkViewModel> links)
    {
      // Fills the IsCompatible flags that CheckLinkBetweenProducts later reads from the second
      // member. In node mode the flag is set on the link itself, and it is false when firstMember
      // is already in the link or sits in any other link sharing a member with it. Otherwise the
      // flags are set on the product's channels, and the link argument is not read.
      if (isNode && link != null)
      {
        // check if not member of this link
        link.IsCompatible = !links.Any(l => l.Members.Contains(firstMember) && l.Members.Intersect(link.Members).Any())
                            && !link.Members.Contains(firstMember)
                            && LinkDesigner.IsLinkable(firstMember.Function, link.CoreLink);
      }
      else
      {
        //link member compatibility for load products
        if (product.Load != null)
        {
          // A load product is judged by its first channel only, and First throws if the product
          // has no channels. The scene clause reduces to this: a channel outside any scene passes,
          // and one inside a scene passes only when IsLinkableAndSceneCompatible is set.
          var channel = product.Channels.First();

          // A channel fails when some link already holds both it and firstMember, so the same pair
          // cannot be offered twice.
          channel.IsCompatible = !links.Any(l => l.Members.Contains(firstMember) && l.Members.Contains(channel))
                                 && LinkDesigner.IsLinkable(firstMember.Function, channel.Function)
                                 && (!channel.IsInScene || (channel.IsInScene && channel.IsLinkableAndSceneCompatible));
        }

        //link member compatibility for device products
        if (product.Device != null)
        {
          // Every channel of a device product is judged by the same three conditions. A product
          // with both Load and Device set runs both blocks, so its first channel is written twice
          // with the same result.
          foreach (ChannelViewModel channel in product.Channels)
          {
            channel.IsCompatible = !links.Any(l => l.Members.Contains(firstMember) && l.Members.Contains(channel))
                                   && LinkDesigner.IsLinkable(firstMember.Function, channel.Function)
                                   && (!channel.IsInScene || (channel.IsInScene && channel.IsLinkableAndSceneCompatible));
          }
        }
      }
    }

    /// <summary>
    /// Check and create effective link on floor.
    /// </summary>
    /// <param name="floor">The first floor of link creation</param>
    /// <param name="firstChannelMember">The first channel member of link creation</param>
    /// <param name="secondChannelMember">The second channel member of link creation</param>
    /// <param name="isLinkToNode">true if it is a scene creation</param>
    public static LinkCreationStatus CheckLinkCreation(FloorViewModel floor, ChannelViewModel firstChannelMember, ChannelViewModel secondChannelMember, bool isLinkToNode)
    {
      #region null test
      // Null members end the check before DefineEffectiveDirectionFunctionalChannel can
      // dereference them.
      if (firstChannelMember == null || secondChannelMember == null)
      {
        return LinkCreationStatus.NotLinkable;
      }
      // Linking a channel to itself is refused for product links but let through in node mode,
      // where the second member is used only for direction setup.
      if (firstChannelMember == secondChannelMember && !isLinkToNode)
      {
        return LinkCreationStatus.NotLinkable;
      }
      #endregion null test

      // Runs before either check and writes EffectiveDirection even when the result turns out to
      // be NotLinkable. Both the node check and GetLinkCreationStatus branch on
      // EffectiveDirection.
      DefineEffectiveDirectionFunctionalChannel(firstChannelMember, secondChannelMember);

      #region create a multigroup member
      if (isLinkToNode)
      {
        // Node mode checks only the first member against floor.SelectedLink, which must be set
        // because its Members and CoreLink are read.
        return CheckLinkProductToNode(firstChannelMember, floor.SelectedLink, floor.Links);
      }
      #endregion create a multigroup member

      return CheckLinkBetweenProducts(firstChannelMember, secondChannelMember, floor.Links);
    }

    /// <summary>
    /// Gives a bidirectional member the direction opposite to the other member's declared
    /// direction: with first Bidirectional and second Output, the first becomes Input. Two
    /// bidirectional members are both left unchanged, and a member that is not bidirectional never
    /// has EffectiveDirection touched here. Both blocks read the declared Function.Direction, so
    /// the first assignment cannot affect the second.
    /// </summary>
    private static void DefineEffectiveDirectionFunctionalChannel(ChannelViewModel firstChannelMember, ChannelViewModel secondChannelMember)
    {
      #region update direction
      if (firstChannelMember.Function.Direction == FunctionDirection.Bidirectional)
      {
        if (secondChannelMember.Function.Direction == FunctionDirection.Output)
        {
          firstChannelMember.EffectiveDirection = FunctionDirection.Input;
        }
        else if (secondChannelMember.Function.Direction == FunctionDirection.Input)
        {
          firstChannelMember.EffectiveDirection = FunctionDirection.Output;
        }
      }
      if (secondChannelMember.Function.Direction == FunctionDirection.Bidirectional)
      {
        if (firstChannelMember.Function.Direction == FunctionDirection.Output)
        {
          secondChannelMember.EffectiveDirection = FunctionDirection.Input;
        }
        else if (firstChannelMember.Function.Direction == FunctionDirection.Input)
        {
          secondChannelMember.EffectiveDirection = FunctionDirection.Output;
        }
      }
      #endregion update direction
    }

    /// <summary>
    /// Returns NotLinkable when the channel already belongs to any link on the floor that shares a
    /// member with the selected link.
    /// </summary>
    private static LinkCreationStatus CheckLinkProductToNode(ChannelViewModel channelMember, LinkViewModel selectedLink, IEnumerable<LinkViewModel> links)
    {
      #region existing link
      var existingLink = links.FirstOrDefault(l => l.Members.Contains(channelMember) && l.Members.Intersect(selectedLink.Members).Any());
      if (existingLink != null)
      {
        return LinkCreationStatus.NotLinkable;
      }
      #endregion existing link

      #region create a scene member
      // An input member only needs its function to be linkable to the selected core link. A
      // failure returns NotLinkableWithUserInformation, so AddOrUpdateLink shows an error dialog.
      if (channelMember.EffectiveDirection == FunctionDirection.Input)
      {
        if (LinkDesigner.IsLinkable(channelMember.Function, selectedLink.CoreLink))
        {
          return LinkCreationStatus.AddMember;
        }
        return LinkCreationStatus.NotLinkableWithUserInformation;
      }
      if (channelMember.EffectiveDirection == FunctionDirection.Output)
      {
        // For an output, the parent's Load is tested first, and only when the channel is not
        // already a member. If that fails, the channel's own Function is tested, but only when the
        // parent has a Device.
        if (!selectedLink.Members.Contains(channelMember)
          && channelMember.Function != null
          && LinkDesigner.IsLinkable(channelMember.ParentDevice.Load, selectedLink.CoreLink))
        {
          return LinkCreationStatus.AddMember;
        }
        if (channelMember.ParentDevice.Device != null && LinkDesigner.IsLinkable(channelMember.Function, selectedLink.CoreLink))
        {
          return LinkCreationStatus.AddMember;
        }
        return LinkCreationStatus.NotLinkableWithUserInformation;
      }
      if (channelMember.EffectiveDirection == FunctionDirection.Bidirectional)
      {
        if (LinkDesigner.IsLinkable(channelMember.Function, selectedLink.CoreLink))
        {
          return LinkCreationStatus.AddMember;
        }
        return LinkCreationStatus.NotLinkableWithUserInformation;
      }
      #endregion create a scene member

      // Reached only when EffectiveDirection is none of Input, Output or Bidirectional.
      throw new NotSupportedException();

    }

    private static LinkCreationStatus CheckLinkBetweenProducts(ChannelViewModel firstChannelMember, ChannelViewModel secondChannelMember, IEnumerable<LinkViewModel> links)
    {
      #region compatibility between channels
      // A function mismatch yields NotCompatible, which AddOrUpdateLink ignores silently. The
      // later direction clashes yield a status that shows a dialog instead.
      if (!LinkDesigner.IsLinkable(firstChannelMember.Function, secondChannelMember.Function))
      {
        return LinkCreationStatus.NotCompatible;
      }
      #endregion compatibility between channels

      #region second channel member compatibility (scene member or link member)
      // This flag comes from CheckLinkMemberCompatibility, so that method must have run for the
      // current first member before this check.
      if (!secondChannelMember.IsCompatible)
      {
        return LinkCreationStatus.NotLinkable;
      }
      #endregion second channel member compatibility (scene member or link member)

      #region check existing link
      // A link that already holds both channels means the pair is linked, so no second link is
      // made.
      var existingLink = links.FirstOrDefault(l => l.Members.Contains(firstChannelMember) && l.Members.Contains(secondChannelMember));
      if (existingLink != null)
      {
        return LinkCreationStatus.NotLinkable;
      }
      #endregion check existing link  

      #region declarative channels
      // Two declared inputs or two declared outputs cannot form a link. Pairs that involve a
      // bidirectional member pass on to the table.
      if (firstChannelMember.Function.Direction == FunctionDirection.Input && secondChannelMember.Function.Direction == FunctionDirection.Input)
      {
        return LinkCreationStatus.NotLinkableWithUserInformation;
      }
      if (firstChannelMember.Function.Direction == FunctionDirection.Output && secondChannelMember.Function.Direction == FunctionDirection.Output)
      {
        return LinkCreationStatus.NotLinkableWithUserInformation;
      }
      #endregion declarative channels

      // The linked state excludes scene links, so membership in a scene alone does not count as
      // already linked in the table.
      return GetLinkCreationStatus(firstChannelMember.EffectiveDirection, firstChannelMember.IsLinkedExcludingSceneLink(), 
        secondChannelMember.EffectiveDirection, secondChannelMember.IsLinkedExcludingSceneLink());
    }

    /// <summary>
    /// Maps the first member's effective direction and both linked flags to an action, and reads
    /// the second member's direction only for a linked output. Examples: an unlinked input with an
    /// unlinked second member gives DirectlyLinkable, and with a linked second member gives
    /// UserChoiceRequired. A linked input gives AddMember whatever the second member is, and a
    /// linked bidirectional always gives UserChoiceRequired.
    /// </summary>
    private static LinkCreationStatus GetLinkCreationStatus(FunctionDirection firstMemberDirection, bool firstMemberIsLinked,
      FunctionDirection secondMemberDirection, bool secondMemberIsLinked)
    {
      #region compute status
      if (firstMemberDirection == FunctionDirection.Input && !firstMemberIsLinked)
      {
        // Input unlinked with unlink output => link
        if (!secondMemberIsLinked)
        {
          return LinkCreationStatus.DirectlyLinkable;
        }
        // Input unlinked with link output => user choice
        return LinkCreationStatus.UserChoiceRequired;
      }

      if (firstMemberDirection == FunctionDirection.Input && firstMemberIsLinked)
      {
        // Input linked with unlink output => add member
        // Input linked with link output => add member
        return LinkCreationStatus.AddMember;
      }

      if (firstMemberDirection == FunctionDirection.Output && !firstMemberIsLinked)
      {
        // Output unlinked with unlink input => link
        if (!secondMemberIsLinked)
        {
          return LinkCreationStatus.DirectlyLinkable;
        }
        // Output unlinked with link input => add member
        return LinkCreationStatus.AddMember;
      }

      // A linked output joins a linked input's link without asking. Paired with anything else,
      // including a linked bidirectional member, the user must choose.
      if (firstMemberDirection == FunctionDirection.Output && firstMemberIsLinked)
      {
        // Output linked with link input => add member
        if (secondMemberDirection == FunctionDirection.Input && secondMemberIsLinked)
        {
          return LinkCreationStatus.AddMember;
        }
        // Output linked with unlink input => user choice
        return LinkCreationStatus.UserChoiceRequired;
      }

      if (firstMemberDirection == FunctionDirection.Bidirectional && !firstMemberIsLinked)
      {
        // unlink bidirect with unlink directional => link
        if (!secondMemberIsLinked)
        {
          return LinkCreationStatus.DirectlyLinkable;
        }
        // bidirect with link bidirect => user choice
        return LinkCreationStatus.UserChoiceRequired;

      }

      if (firstMemberDirection == FunctionDirection.Bidirectional && firstMemberIsLinked)
      {
        return LinkCreationStatus.UserChoiceRequired;
      }
      #endregion compute status
      // Reached only for an effective direction outside Input, Output and Bidirectional.
      throw new NotSupportedException("");
    }

    /// <summary>
    /// Create link message.
    /// </summary>
    /// <param name="domain"></param>
    /// <param name="firstFloor"></param>
    /// <param name="firstChannelMember"></param>
    /// <param name="secondChannelMember"></param>
    /// <param name="firstFloorPoint"></param>
    /// <returns></returns>
    private static bool CreateLink(Domain domain, FloorViewModel firstFloor, ChannelViewModel firstChannelMember, ChannelViewModel secondChannelMember, Point firstFloorPoint)
    {
      // AddNewLink returns null after deleting the half-built core link, and the floor's Links
      // collection is then left unchanged.
      var createdLink = AddNewLink(domain, firstFloor, firstChannelMember, secondChannelMember, firstFloorPoint);
      if (createdLink != null)
      {
        firstFloor.Links.Add(createdLink);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Creates a multifloor link.
    /// </summary>
    /// <param name="domain"></param>
    /// <param name="firstFloor"></param>
    /// <param name="firstChannelMember"></param>
    /// <param name="secondChannelMember"></param>
    /// <param name="firstFloorPoint"></param>
    /// <param name="secondFloor"></param>
    /// <param name="secondFloorPoint"></param>
    /// <returns></returns>
    private static bool CreateMultifloorLink(Domain domain, FloorViewModel firstFloor, ChannelViewModel firstChannelMember, ChannelViewModel secondChannelMember, Point firstFloorPoint,
      FloorViewModel secondFloor, Point secondFloorPoint)
    {
      // The same instance goes into the Links collections of both floors, so a change to it is
      // seen from either floor.
      LinkViewModel createdLink = AddNewLink(domain, firstFloor, firstChannelMember, secondChannelMember, firstFloorPoint, true, secondFloor, secondFloorPoint);
      if (createdLink != null)
      {
        firstFloor.Links.Add(createdLink);
        secondFloor.Links.Add(createdLink);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Creates a new link between two channels or add member to scene on floor.
    /// </summary>
    /// <param name="domain">The actual domain</param>
    /// <param name="firstFloor">The actual floor</param>
    /// <param name="firstChannelMember">The first member of link</param>
    /// <param name="secondChannelMember">The second member of link</param>
    /// <param name="firstFloorPoint">The first point from mouse for map</param>
    /// <param name="isMultifloorLink">True if link is multifloor</param>
    /// <param name="secondFloor">The second floor for multifloor link</param>
    /// <param name="secondFloorPoint">The second point from mouse for map in multifloor</param>
    /// <returns></returns>
    public static LinkViewModel AddNewLink(Domain domain, FloorViewModel firstFloor, ChannelViewModel firstChannelMember, ChannelViewModel secondChannelMember, Point firstFloorPoint,
      bool isMultifloorLink = false, FloorViewModel secondFloor = null, Point secondFloorPoint = new Point())
    {
      // Members are collected into the floor's selected link view model when one exists, and
      // otherwise into a new one; a selected link on the second floor takes precedence. Because an
      // existing selection is reused, its CoreLink is replaced by the new core link at the end.
      var selectedLinkViewModel = firstFloor.SelectedLink ?? new LinkViewModel();

      if (secondFloor != null)
      {
        selectedLinkViewModel = secondFloor.SelectedLink ?? selectedLinkViewModel;
      }

      #region project or work
      // The core link is created in the domain before any member is checked, so each rejection
      // path must delete it again through RemoveUnCompatibleLink.
      var link = LinkDesigner.CreateLink(domain, "Link");
      var channels = new List<ChannelViewModel>();
      channels.Add(firstChannelMember);
      channels.Add(secondChannelMember);

      // A bus function becomes a BusLinkMember and a power device a PowerLinkMember. A channel
      // whose function is neither is skipped without adding a member. Each channel is checked
      // against the core link as it grows, so the second channel is judged with the first already
      // added.
      foreach (var channelMember in channels)
      {
        if (channelMember.Function is BusFunction)
        {
          if (selectedLinkViewModel != null && LinkDesigner.IsLinkable(channelMember.Function, link))
          {
            selectedLinkViewModel.Members.Add(channelMember);
            LinkDesigner.AddConnectionMember(link, new BusLinkMember(channelMember.BusFunction));
          }
          else
          {
            // Demi-lien au lieu d'un lien neuf!
            RemoveUnCompatibleLink(firstFloor, link, domain);
            // A null result makes CreateLink and CreateMultifloorLink return false, which
            // AddOrUpdateLink turns into an error dialog.
            return null;
          }
        }
        if (channelMember.Function is PowerDevice)
        {
          if (LinkDesigner.IsLinkable(channelMember.Function, link))
          {
            selectedLinkViewModel.Members.Add(channelMember);
            LinkDesigner.AddConnectionMember(link, new PowerLinkMember((PowerDevice)channelMember.Function));
          }
          else
          {
            RemoveUnCompatibleLink(firstFloor, link, domain);
            return null;
          }
        }
      }

      // A multifloor link is placed at the second floor's point in the view model but mapped on
      // both floors in the core link. The core link's name becomes the view model's
      // MultifloorLinkNodeId. If secondFloor is null, only the first floor's map is set.
      if (isMultifloorLink)
      {
        selectedLinkViewModel.X = secondFloorPoint.X;
        selectedLinkViewModel.Y = secondFloorPoint.Y;

        //set first link multifloor coordinate
        LinkDesigner.SetMap(link, firstFloor.Floor, firstFloorPoint.X, firstFloorPoint.Y);

        if (secondFloor != null)
        {
          //set second link multifloor coordinate
          LinkDesigner.SetMap(link, secondFloor.Floor, secondFloorPoint.X, secondFloorPoint.Y);

          //set multifloor link node name to domain model
          link.Name = selectedLinkViewModel.MultifloorLinkNodeId;

          //update link with second link point.
          LinkDesigner.ModifyLink(link);
        }
      }
      else
      {
        // A single-floor link takes the first floor's point for both the view model and the core
        // map.
        selectedLinkViewModel.X = firstFloorPoint.X;
        selectedLinkViewModel.Y = firstFloorPoint.Y;
        LinkDesigner.SetMap(link, firstFloor.Floor, firstFloorPoint.X, firstFloorPoint.Y);
      }

      // Reached only when every member was accepted, since each rejection returned null earlier.
      selectedLinkViewModel.CoreLink = link;
      #endregion project or work

      return selectedLinkViewModel;
    }

    /// <summary>
    /// Adds or update links.
    /// </summary>
    /// <param name="domain"></param>
    /// <param name="firstFloor"></param>
    /// <param name="firstChannelMember"></param>
    /// <param name="secondChannelMember"></param>
    /// <param name="firstFloorPoint"></param>
    /// <param name="isLinkToNode"></param>
    /// <param name="isMultifloorLink"></param>
    /// <param name="secondFloor"></param>
    /// <param name="secondFloorPoint"></param>
    /// <returns></returns>
    public static LinkCreationStatus AddOrUpdateLink(Domain domain, FloorViewModel firstFloor, ChannelViewModel firstChannelMember, ChannelViewModel secondChannelMember, Point firstFloorPoint, bool isLinkToNode, bool isMultifloorLink = false, FloorViewModel secondFloor = null,
      Point secondFloorPoint = new Point())
    {
      // The status decides every action below and is returned unchanged, even when a creation
      // attempt then fails and shows a dialog.
      var status = LinkHelper.CheckLinkCreation(firstFloor, firstChannelMember, secondChannelMember, isLinkToNode);

      switch (status)
      {
        // Rejections from the compatibility and duplicate checks end without any message.
        case LinkCreationStatus.NotLinkable:
        case LinkCreationStatus.NotCompatible:
          break;

        case LinkCreationStatus.NotLinkableWithUserInformation:
          // message information
          ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.errorUncompatibleLink, true, Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
          break;

        // A direct link becomes a new single- or multi-floor link, and a null from AddNewLink
        // shows the cannot-create message.
        case LinkCreationStatus.DirectlyLinkable:
          if (!isMultifloorLink)
          {
            if (!CreateLink(domain, firstFloor, firstChannelMember, secondChannelMember, firstFloorPoint))
              ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgErrorCannotCreateLink, true, Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
          }
          else
          {
            if (!CreateMultifloorLink(domain, firstFloor, firstChannelMember, secondChannelMember, firstFloorPoint, secondFloor, secondFloorPoint))
              ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgErrorCannotCreateLink, true, Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
          }
          break;

        case LinkCreationStatus.AddMember:
          // The multifloor case takes priority over node mode, and only the multifloor path passes
          // the floor points on.
          if (isMultifloorLink)
            AddMemberLink(domain, firstChannelMember, secondChannelMember, firstFloor, secondFloor, true, firstFloorPoint, secondFloorPoint);
          else if (isLinkToNode)
            AddMemberLinkToNode(firstChannelMember, firstFloor.SelectedLink);
          else
            LinkHelper.AddMemberLink(domain, firstChannelMember, secondChannelMember, firstFloor, secondFloor, false);
          break;

        // A multifloor pair creates a new multifloor link without asking. A failure here shows the
        // incompatible-link message rather than the cannot-create one.
        case LinkCreationStatus.UserChoiceRequired:
          #region multifloor link
          //link unlinked first member and second member or add member with select member.
          if (isMultifloorLink)
          {
            if (!CreateMultifloorLink(domain, firstFloor, firstChannelMember, secondChannelMember, firstFloorPoint, secondFloor, secondFloorPoint))
              ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.errorUncompatibleLink, true, Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
          }
          #endregion multifloor link

          #region monofloor link
          else
          {
            // Yes adds to the existing link and No builds a new one. In node mode the first member
            // is preferred when both are in a link, and when neither is, Yes changes nothing.
            var choice = ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgAddLinkToExistingModalLabel, true, Resources_Design.msgAddLinkToExistingModalLabelTitle, DialogButtons.YesNo, DialogIcon.Question);
            // Clicked on "Yes" Button
            if (choice == DialogButtonResult.Yes)
            {
              if (isLinkToNode)
              {
                if (firstChannelMember.Function.IsInLink())
                {
                  AddMemberLinkToNode(firstChannelMember, firstFloor.SelectedLink);
                }
                else if (secondChannelMember.Function.IsInLink())
                {
                  AddMemberLinkToNode(secondChannelMember, firstFloor.SelectedLink);
                }
              }
              else
                LinkHelper.AddMemberLink(domain, firstChannelMember, secondChannelMember, firstFloor, secondFloor, false);
            }
            // Clicked on "No" Button
            else
            {
              if (!CreateLink(domain, firstFloor, firstChannelMember, secondChannelMember, firstFloorPoint))
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.errorUncompatibleLink, true, Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
            }
          }
          #endregion monofloor link
          break;

        default:
          // Covers any status value not handled above, so a new enum value needs its own case.
          throw new NotSupportedException(string.Format("The LinkCreationStatus {0} is not supported", status));
      }

      return status;
    }

    /// <summary>
    /// A product with a Device gets a bus member and one with a Load gets a power member. If both
    /// are set and the function is linkable, both additions run. Nothing happens when the function
    /// is not linkable to the selected core link.
    /// </summary>
    private static void AddMemberLinkToNode(ChannelViewModel channelMember, LinkViewModel selectedLink)
    {
      if (channelMember.ParentDevice.Device != null && LinkDesigner.IsLinkable(channelMember.Function, selectedLink.CoreLink))
      {
        AddBusMemberLink(channelMember, selectedLink);
      }
      if (channelMember.ParentDevice.Load != null && LinkDesigner.IsLinkable(channelMember.Function, selectedLink.CoreLink))
      {
        AddPowerMemberLink(channelMember, selectedLink);
      }
    }

    /// <summary>
    /// Add member link.
    /// </summary>
    /// <param name="firstMemberChannel"> The channel that should be added</param>
    /// <param name="secondMemberChannel"> The second channel that it's linked with</param>
    /// <param name="firstFloor">The current floor that we are on</param>
    /// <param name="secondFloor">The second floor if the added link is multifloor</param>
    /// <param name="isMultifloorLink">A boolean value indicating whether this addition is multifloor or not</param>
    /// <param name="firstFloorPoint">The first point X and Y</param>
    /// <param name="secondFloorPoint">The second point X and Y</param>
    private static void AddMemberLink(Domain domain, ChannelViewModel firstMemberChannel, ChannelViewModel secondMemberChannel,
      FloorViewModel firstFloor, FloorViewModel secondFloor, bool isMultifloorLink, Point firstFloorPoint = new Point(), Point secondFloorPoint = new Point())
    {
      ChannelViewModel linkedChannelMember = null;
      ChannelViewModel channelMemberToAdd = null;

      // Chooses the anchor, which is already linked, and the member to add. When both are linked,
      // an Input is taken as the anchor first and then a Bidirectional member. For example, first
      // Output and second Input makes the second the anchor and adds the first. Two linked members
      // with neither an Input nor a Bidirectional direction end the method with no change.
      if (firstMemberChannel.Function.IsInLink() && secondMemberChannel.Function.IsInLink())
      {
        //if one of the member is an input, an output control to (input, output) else if other is a bidirectional control to output 
        if (firstMemberChannel.Function.Direction == FunctionDirection.Input)
        {
          linkedChannelMember = firstMemberChannel;
          channelMemberToAdd = secondMemberChannel;
        }
        else if (secondMemberChannel.Function.Direction == FunctionDirection.Input)
        {
          linkedChannelMember = secondMemberChannel;
          channelMemberToAdd = firstMemberChannel;
        }
        else if (firstMemberChannel.Function.Direction == FunctionDirection.Bidirectional)
        {
          linkedChannelMember = firstMemberChannel;
          channelMemberToAdd = secondMemberChannel;
        }
        else if (secondMemberChannel.Function.Direction == FunctionDirection.Bidirectional)
        {
          linkedChannelMember = secondMemberChannel;
          channelMemberToAdd = firstMemberChannel;
        }
        else
          return;
      }
      else if (firstMemberChannel.Function.IsInLink())
      {
        linkedChannelMember = firstMemberChannel;
        channelMemberToAdd = secondMemberChannel;
      }
      else if (secondMemberChannel.Function.IsInLink())
      {
        linkedChannelMember = secondMemberChannel;
        channelMemberToAdd = firstMemberChannel;
      }

      // Both paths look up the anchor's link and add channelMemberToAdd to it.
      if (isMultifloorLink)
      {
        AddMemberMultifloorLink(domain, firstFloor, secondFloor, linkedChannelMember, channelMemberToAdd, firstFloorPoint, secondFloorPoint);
      }
      else
      {
        AddMemberLink(firstFloor.Links, linkedChannelMember, channelMemberToAdd);
      }
    }

    /// <summary>
    /// Looks for the anchor's link in this order: a multifloor link on the first floor, then one on
    /// the second floor, then any link on the first floor, then any on the second. If none is
    /// found, nothing is added.
    /// </summary>
    private static void AddMemberMultifloorLink(Domain domain, FloorViewModel firstFloor, FloorViewModel secondFloor, ChannelViewModel linkedChannelMember, ChannelViewModel channelMemberToAdd, Point firstFloorPoint, Point secondFloorPoint)
    {
      LinkViewModel linkViewModel = firstFloor.Links.FirstOrDefault(l => l.Members.Contains(linkedChannelMember) && !string.IsNullOrEmpty(l.MultifloorLinkNodeId));
      if (linkViewModel == null)
        linkViewModel = secondFloor.Links.FirstOrDefault(l => l.Members.Contains(linkedChannelMember) && !string.IsNullOrEmpty(l.MultifloorLinkNodeId));
      if (linkViewModel == null)
        linkViewModel = firstFloor.Links.FirstOrDefault(l => l.Members.Contains(linkedChannelMember));
      if (linkViewModel == null)
        linkViewModel = secondFloor.Links.FirstOrDefault(l => l.Members.Contains(linkedChannelMember));
      if (linkViewModel == null)
        return;

      // A found link that is not multifloor is not modified. Instead a separate multifloor link
      // between the two channels is built, and its success or failure is not passed back to the
      // caller.
      if (string.IsNullOrEmpty(linkViewModel.MultifloorLinkNodeId))
      {
        // Create a multifloor link overwriting the existing one
        CreateMultifloorLink(domain, firstFloor, linkedChannelMember, channelMemberToAdd, firstFloorPoint, secondFloor, secondFloorPoint);
        return;
      }
      // The member kind follows the function type, matching how AddNewLink builds members.
      if (channelMemberToAdd.Function is BusFunction)
      {
        AddBusMemberLink(channelMemberToAdd, linkViewModel);
      }
      if (channelMemberToAdd.Function is PowerDevice)
      {
        AddPowerMemberLink(channelMemberToAdd, linkViewModel);
      }
    }

    /// <summary>
    /// Adds to the first link on the floor that contains the anchor. The member kind follows the
    /// function type, and a function of neither type adds nothing.
    /// </summary>
    private static void AddMemberLink(IEnumerable<LinkViewModel> firstFloorLinks, ChannelViewModel linkedChannelMember, ChannelViewModel channelMemberToAdd)
    {
      LinkViewModel linkViewModel = firstFloorLinks.FirstOrDefault(l => l.Members.Contains(linkedChannelMember));

      //For diffent type bus or load
      if (channelMemberToAdd.Function is BusFunction)
      {
        AddBusMemberLink(channelMemberToAdd, linkViewModel);
      }
      if (channelMemberToAdd.Function is PowerDevice)
      {
        AddPowerMemberLink(channelMemberToAdd, linkViewModel);
      }
    }

    /// <summary>
    /// Keeps the view model's Members and the core link in step, then calls ModifyLink on the
    /// changed core link.
    /// </summary>
    private static void AddBusMemberLink(ChannelViewModel channel, LinkViewModel originLink)
    {
      originLink.Members.Add(channel);
      LinkDesigner.AddConnectionMember(originLink.CoreLink, new BusLinkMember(channel.BusFunction));
      LinkDesigner.ModifyLink(originLink.CoreLink);
    }

    /// <summary>
    /// Works like the bus variant but wraps the function as a PowerLinkMember. The cast requires
    /// Function to be a PowerDevice; AddMemberMultifloorLink and the floor-level AddMemberLink
    /// check this with is before calling.
    /// </summary>
    private static void AddPowerMemberLink(ChannelViewModel loadChannel, LinkViewModel originLink)
    {
      originLink.Members.Add(loadChannel);
      LinkDesigner.AddConnectionMember(originLink.CoreLink, new PowerLinkMember((PowerDevice)loadChannel.Function));
      LinkDesigner.ModifyLink(originLink.CoreLink);
    }

    /// <summary>
    /// Initialize the links from domain model.
    /// </summary>
    public static void InitializeLinks(Domain domain, ObservableCollection<ProductViewModel> allProducts,
      List<FloorViewModel> floors)
    {
      // Builds one view model per domain link, resolving its members against allProducts and
      // finding the floors the link spans.
      foreach (var link in domain.GetLinks())
      {
        var linkViewModel = new LinkViewModel();

        Domain firstFloor = null;
        Domain secondFloor = null;

        // When the given domain is itself a workspace, it is the only floor and secondFloor stays
        // null, so no link becomes multifloor.
        if (domain.DomainType == DomainType.Workspace)
          firstFloor = domain;

        foreach (var function in link.GetFunctions())
        {
          AbstractDevice device = function.GetDevice();

          if (domain.DomainType != DomainType.Workspace)
          {
            Domain deviceFloor;
            // Walks up from the device's domain until it reaches a Workspace domain or the root,
            // and that domain stands for the floor. The first floor found is kept, the next
            // distinct one becomes the second floor, and any further floors are ignored.
            for (deviceFloor = device.Domain; deviceFloor.DomainType != DomainType.Workspace && deviceFloor.Parent != null; deviceFloor = deviceFloor.Parent) { }

            if (firstFloor == null)
              firstFloor = deviceFloor;
            else if (deviceFloor.Id != firstFloor.Id && secondFloor == null)
              secondFloor = deviceFloor;
          }

          // Bus members match the product by Device Id and the channel by function Id; a product
          // without such a channel adds nothing.
          if (device is BusDevice)
          {
            foreach (ProductViewModel product in allProducts)
            {
              if (product.Device != null && product.Device.Id == device.Id)
              {
                ChannelViewModel channel = product.Channels.FirstOrDefault(c => c.Function.Id == function.Id);
                if (channel != null)
                {
                  linkViewModel.Members.Add(channel);
                }
              }
            }
          }

          // Power members match the product by Load Id and take the product's first channel.
          if (device is PowerDevice)
          {
            foreach (var product in allProducts)
            {
              if (product.Load != null && product.Load.Id == device.Id)
              {
                ChannelViewModel channel = product.Channels.FirstOrDefault();
                linkViewModel.Members.Add(channel);
              }
            }
          }
        }

        // Links that resolve to fewer than two members get no view model and stay only in the
        // domain.
        if (linkViewModel.Members.Count > 1)
        {
          linkViewModel.X = link.GetMap(firstFloor).X;
          linkViewModel.Y = link.GetMap(firstFloor).Y;
          linkViewModel.CoreLink = link;

          var floorViewModel = FindFloorViewModel(firstFloor, floors);
          linkViewModel.Opacity = floorViewModel.SelectedLinkOpacityForFloor;
          floorViewModel.Links.Add(linkViewModel);

          // A second floor reuses the same view model instance, so X and Y end up holding the
          // second floor's map coordinates. The multifloor node name is taken from the core link's
          // Name.
          if (secondFloor != null && firstFloor.Id != secondFloor.Id)
          {
            linkViewModel.X = link.GetMap(secondFloor).X;
            linkViewModel.Y = link.GetMap(secondFloor).Y;

            var floorViewModel2 = FindFloorViewModel(secondFloor, floors);
            linkViewModel.SetMultifloorLinkNodeName(linkViewModel.CoreLink.Name);
            floorViewModel2.Links.Add(linkViewModel);
          }
        }
      }
    }

    /// <summary>
    /// With two or more members, a link is removed when its members are all outputs or all inputs,
    /// and kept when any member is bidirectional or inputs and outputs are mixed. Examples: two
    /// inputs give true, one input with one output gives false, and one output with one
    /// bidirectional gives false. A link with fewer than two members always gives true.
    /// </summary>
    public static bool IsLinkToBeRemoved(LinkViewModel link)
    {
      var channelsCount = link.Members.Count;
      var inputChannelsCount = link.Members.Count(m => m.Function.Direction == FunctionDirection.Input);
      var outputChannelsCount = link.Members.Count(m => m.Function.Direction == FunctionDirection.Output);
      var bidirChannelsCount = link.Members.Count(m => m.Function.Direction == FunctionDirection.Bidirectional);

      if (channelsCount >= 2)
      {
        // only outputs
        if (inputChannelsCount == 0 && bidirChannelsCount == 0)
        {
          return true;
        }

        // kept when an output or a bidirect is present
        return outputChannelsCount == 0 && bidirChannelsCount == 0;
      }
      return true;
    }

    /// <summary>
    /// Scans every link name that starts with the multifloor label and parses the rest as an
    /// integer. int.TryParse accepts leading whitespace, so a name written by this method parses
    /// back. The result is one above the highest number found, or 1 when nothing parses. For
    /// example, names ending in 2 and 5 give 6, and a name with non-numeric text after the label is
    /// ignored.
    /// </summary>
    public static string ComputeNextMultifloorLinkName(Domain building)
    {
      int linkNameCounter = 1;
      foreach (var link in building.GetLinks())
      {
        int linkIndex;
        if (link.Name.StartsWith(Resources_Design.multifloorLinkNodeLabel) && int.TryParse(link.Name.Substring(Resources_Design.multifloorLinkNodeLabel.Length), out linkIndex) && linkIndex >= linkNameCounter)
          linkNameCounter = linkIndex + 1;
      }
      return string.Format("{0} {1}", Resources_Design.multifloorLinkNodeLabel, linkNameCounter);
    }

    /// <summary>
    /// Remove link when we must put a half link.
    /// </summary>
    /// <param name="floor">The actual floor</param>
    /// <param name="newLink">The new link that will be add on elements</param>
    /// <param name="domain">The actual domain</param>
    private static void RemoveUnCompatibleLink(FloorViewModel floor, Link newLink, Domain domain)
    {
      #region delete link
      // Removes the core link created by AddNewLink from the domain, then clears the floor's
      // selection so the next AddNewLink call starts from a new view model.
      LinkDesigner.DeleteLink(domain, newLink);

      #endregion

      floor.SelectedLink = null;
    }

    /// <summary>
    /// Find floor view model in the enumarable.
    /// </summary>
    /// <param name="floor">The floor that should be found</param>
    /// <param name="floors">List of all floors the we should seek</param>
    /// <returns>The floor that is found</returns>
    private static FloorViewModel FindFloorViewModel(Domain floor, IEnumerable<FloorViewModel> floors)
    {
      // Matches by Floor Id, not by reference, and returns null when no floor view model has that
      // Id.
      return floors.FirstOrDefault(floorVM => floorVM.Floor.Id == floor.Id);
    }

  }
}
