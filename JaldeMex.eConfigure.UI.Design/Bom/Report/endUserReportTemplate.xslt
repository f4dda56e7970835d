<?xml version="1.0" encoding="utf-8"?>
<!-- End-user report: what the installation does for its user (loads, links per floor, scenes) and the user's validation, as a XAML FlowDocument. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation"
                xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
  <xsl:output method="xml" indent="yes" omit-xml-declaration="yes" />
  <xsl:variable name="m" select="/report/metadata/entry" />

  <xsl:template match="/report">
    <FlowDocument FontFamily="Arial" FontSize="11" PagePadding="48">
      <BlockUIContainer>
        <Image x:Name="CorporateLogo" Height="40" HorizontalAlignment="Left" />
      </BlockUIContainer>
      <Paragraph FontSize="20" FontWeight="Bold"><xsl:value-of select="$m[@key='i18n.reportTitle']" /></Paragraph>
      <Paragraph>
        <xsl:value-of select="concat($m[@key='customer'], ', ', $m[@key='address'], ', ', $m[@key='city'], ', ', $m[@key='country'])" /><LineBreak />
        <xsl:value-of select="concat($m[@key='i18n.contact'], ': ', $m[@key='company'], ' - ', $m[@key='date'])" />
      </Paragraph>

      <xsl:call-template name="title"><xsl:with-param name="text" select="$m[@key='i18n.loadsTitle']" /></xsl:call-template>
      <List>
        <xsl:for-each select="loads/load">
          <ListItem><Paragraph><xsl:value-of select="concat(@name, ' - ', @designation, ' (', @location, ')')" /></Paragraph></ListItem>
        </xsl:for-each>
      </List>

      <xsl:call-template name="title"><xsl:with-param name="text" select="$m[@key='i18n.linksTitle']" /></xsl:call-template>
      <xsl:for-each select="floors/floor">
        <Paragraph FontWeight="Bold"><xsl:value-of select="@name" /></Paragraph>
        <List>
          <xsl:for-each select="link">
            <ListItem>
              <Paragraph>
                <xsl:value-of select="concat(@name, ': ')" />
                <xsl:for-each select="member[@role='input']"><xsl:value-of select="concat(@device, ' (', @location, ') ')" /></xsl:for-each>
                <xsl:text>-&gt; </xsl:text>
                <xsl:for-each select="member[@role='output']"><xsl:value-of select="concat(@device, ' (', @location, ') ')" /></xsl:for-each>
              </Paragraph>
            </ListItem>
          </xsl:for-each>
        </List>
      </xsl:for-each>

      <xsl:call-template name="title"><xsl:with-param name="text" select="$m[@key='i18n.scenesTitle']" /></xsl:call-template>
      <xsl:for-each select="scenes/scene">
        <Paragraph FontWeight="Bold"><xsl:value-of select="@name" /></Paragraph>
        <List>
          <xsl:for-each select="value">
            <ListItem><Paragraph><xsl:value-of select="concat(@device, ' - ', @channel, ' (', @location, '): ', @value)" /></Paragraph></ListItem>
          </xsl:for-each>
        </List>
      </xsl:for-each>

      <xsl:call-template name="title"><xsl:with-param name="text" select="$m[@key='i18n.installationValidationTitle']" /></xsl:call-template>
      <Paragraph FontWeight="Bold"><xsl:value-of select="$m[@key='i18n.beforeInstallation']" /></Paragraph>
      <Table>
        <TableRowGroup>
          <xsl:call-template name="question"><xsl:with-param name="text" select="$m[@key='i18n.validation.loads']" /></xsl:call-template>
          <xsl:call-template name="question"><xsl:with-param name="text" select="$m[@key='i18n.linksDevices']" /></xsl:call-template>
          <xsl:call-template name="question"><xsl:with-param name="text" select="$m[@key='i18n.validation.functions']" /></xsl:call-template>
          <xsl:call-template name="question"><xsl:with-param name="text" select="$m[@key='i18n.isListComplete']" /></xsl:call-template>
          <xsl:call-template name="question"><xsl:with-param name="text" select="$m[@key='i18n.areYouSatisfied']" /></xsl:call-template>
        </TableRowGroup>
      </Table>
      <Paragraph FontWeight="Bold"><xsl:value-of select="$m[@key='i18n.myNotes']" /></Paragraph>
      <Paragraph BorderBrush="Gray" BorderThickness="1" Padding="60" />
      <Paragraph FontWeight="Bold"><xsl:value-of select="$m[@key='i18n.signature']" /></Paragraph>
      <Paragraph BorderBrush="Gray" BorderThickness="1" Padding="30" />
    </FlowDocument>
  </xsl:template>

  <xsl:template name="title">
    <xsl:param name="text" />
    <Paragraph FontSize="16" FontWeight="Bold" Margin="0,24,0,6"><xsl:value-of select="$text" /></Paragraph>
  </xsl:template>

  <xsl:template name="question">
    <xsl:param name="text" />
    <TableRow>
      <TableCell><Paragraph><xsl:value-of select="$text" /></Paragraph></TableCell>
      <TableCell><Paragraph><xsl:value-of select="concat('[ ] ', $m[@key='i18n.yes'], '   [ ] ', $m[@key='i18n.no'])" /></Paragraph></TableCell>
    </TableRow>
  </xsl:template>
</xsl:stylesheet>
