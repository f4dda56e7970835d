<?xml version="1.0" encoding="utf-8"?>
<!-- Installation (customer) report: the report model of ReportBuilder laid out as a XAML FlowDocument. -->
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
      <Table>
        <TableRowGroup>
          <xsl:call-template name="row"><xsl:with-param name="label" select="$m[@key='i18n.contact']" /><xsl:with-param name="value" select="concat($m[@key='company'], ' - ', $m[@key='customer'])" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="$m[@key='i18n.projectAddress']" /><xsl:with-param name="value" select="$m[@key='address']" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="$m[@key='i18n.city']" /><xsl:with-param name="value" select="$m[@key='city']" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="$m[@key='i18n.country']" /><xsl:with-param name="value" select="$m[@key='country']" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="$m[@key='i18n.projectArea']" /><xsl:with-param name="value" select="$m[@key='area']" /></xsl:call-template>
          <xsl:call-template name="row"><xsl:with-param name="label" select="$m[@key='project']" /><xsl:with-param name="value" select="$m[@key='date']" /></xsl:call-template>
        </TableRowGroup>
      </Table>

      <xsl:call-template name="title"><xsl:with-param name="text" select="$m[@key='i18n.inventoryTitle']" /></xsl:call-template>
      <Table>
        <TableRowGroup FontWeight="Bold">
          <TableRow>
            <TableCell><Paragraph><xsl:value-of select="$m[@key='i18n.deviceReference']" /></Paragraph></TableCell>
            <TableCell><Paragraph><xsl:value-of select="$m[@key='i18n.deviceDesignation']" /></Paragraph></TableCell>
            <TableCell><Paragraph><xsl:value-of select="$m[@key='i18n.quantity']" /></Paragraph></TableCell>
            <TableCell><Paragraph><xsl:value-of select="$m[@key='i18n.consumption']" /></Paragraph></TableCell>
            <TableCell><Paragraph><xsl:value-of select="$m[@key='i18n.nbModules']" /></Paragraph></TableCell>
          </TableRow>
        </TableRowGroup>
        <TableRowGroup>
          <xsl:for-each select="inventory/device">
            <TableRow>
              <TableCell><Paragraph><xsl:value-of select="@reference" /></Paragraph></TableCell>
              <TableCell><Paragraph><xsl:value-of select="@designation" /></Paragraph></TableCell>
              <TableCell><Paragraph><xsl:value-of select="@quantity" /></Paragraph></TableCell>
              <TableCell><Paragraph><xsl:value-of select="@consumption" /> mA</Paragraph></TableCell>
              <TableCell><Paragraph><xsl:value-of select="@modules" /></Paragraph></TableCell>
            </TableRow>
          </xsl:for-each>
        </TableRowGroup>
      </Table>

      <xsl:call-template name="title"><xsl:with-param name="text" select="$m[@key='i18n.topologyTitle']" /></xsl:call-template>
      <xsl:for-each select="topology/line[device]">
        <Paragraph FontWeight="Bold"><xsl:value-of select="@address" /></Paragraph>
        <List>
          <xsl:for-each select="device">
            <ListItem><Paragraph><xsl:value-of select="concat(@address, '  ', @reference, '  ', @name, ' (', @location, ') - ', $m[@key='i18n.segment'], ' ', @segment)" /></Paragraph></ListItem>
          </xsl:for-each>
        </List>
      </xsl:for-each>
      <xsl:if test="topology/invalid/device">
        <Paragraph FontWeight="Bold" Foreground="Red"><xsl:value-of select="$m[@key='i18n.invalidTopology']" /></Paragraph>
        <List>
          <xsl:for-each select="topology/invalid/device">
            <ListItem><Paragraph><xsl:value-of select="concat(@reference, '  ', @name, ' (', @location, ')')" /></Paragraph></ListItem>
          </xsl:for-each>
        </List>
      </xsl:if>

      <xsl:call-template name="title"><xsl:with-param name="text" select="$m[@key='i18n.loadsTitle']" /></xsl:call-template>
      <List>
        <xsl:for-each select="loads/load">
          <ListItem><Paragraph><xsl:value-of select="concat(@name, ' - ', @designation, ' (', @location, ')')" /></Paragraph></ListItem>
        </xsl:for-each>
      </List>

      <xsl:call-template name="title"><xsl:with-param name="text" select="$m[@key='i18n.panelsTitle']" /></xsl:call-template>
      <xsl:for-each select="panels/panel">
        <Paragraph FontWeight="Bold"><xsl:value-of select="@name" /></Paragraph>
        <List>
          <xsl:for-each select="device">
            <ListItem>
              <Paragraph><xsl:value-of select="concat(@reference, '  ', @name, '  ', @address)" /></Paragraph>
              <xsl:for-each select="channel">
                <Paragraph Margin="20,0,0,0"><xsl:value-of select="concat($m[@key='i18n.channel'], ' ', @name, ': ', $m[@key='i18n.connectedLoads'], ' ')" /><xsl:for-each select="load"><xsl:value-of select="concat(@name, ' (', @location, ') ')" /></xsl:for-each></Paragraph>
              </xsl:for-each>
            </ListItem>
          </xsl:for-each>
        </List>
      </xsl:for-each>

      <xsl:call-template name="title"><xsl:with-param name="text" select="$m[@key='i18n.linksTitle']" /></xsl:call-template>
      <xsl:for-each select="floors/floor">
        <Paragraph FontWeight="Bold"><xsl:value-of select="@name" /></Paragraph>
        <xsl:for-each select="link">
          <Paragraph FontStyle="Italic"><xsl:value-of select="@name" /></Paragraph>
          <xsl:call-template name="members"><xsl:with-param name="title" select="$m[@key='i18n.inputs']" /><xsl:with-param name="members" select="member[@role='input']" /></xsl:call-template>
          <xsl:call-template name="members"><xsl:with-param name="title" select="$m[@key='i18n.outputs']" /><xsl:with-param name="members" select="member[@role='output']" /></xsl:call-template>
        </xsl:for-each>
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
    </FlowDocument>
  </xsl:template>

  <xsl:template name="title">
    <xsl:param name="text" />
    <Paragraph FontSize="16" FontWeight="Bold" Margin="0,24,0,6"><xsl:value-of select="$text" /></Paragraph>
  </xsl:template>

  <xsl:template name="row">
    <xsl:param name="label" />
    <xsl:param name="value" />
    <TableRow>
      <TableCell><Paragraph FontWeight="Bold"><xsl:value-of select="$label" /></Paragraph></TableCell>
      <TableCell><Paragraph><xsl:value-of select="$value" /></Paragraph></TableCell>
    </TableRow>
  </xsl:template>

  <xsl:template name="members">
    <xsl:param name="title" />
    <xsl:param name="members" />
    <xsl:if test="$members">
      <Paragraph><xsl:value-of select="$title" /></Paragraph>
      <List>
        <xsl:for-each select="$members">
          <ListItem>
            <Paragraph><xsl:value-of select="concat(@device, ' - ', @channel, ' (', @location, ') ', $m[@key='i18n.preset'], ': ', @preset)" /></Paragraph>
            <xsl:if test="parameter">
              <Paragraph Margin="20,0,0,0"><xsl:value-of select="$m[@key='i18n.parameters']" />: <xsl:for-each select="parameter"><xsl:value-of select="concat(@name, ' = ', @value, '; ')" /></xsl:for-each></Paragraph>
            </xsl:if>
            <xsl:if test="load">
              <Paragraph Margin="20,0,0,0"><xsl:value-of select="$m[@key='i18n.connectedLoads']" />: <xsl:for-each select="load"><xsl:value-of select="concat(@name, ' (', @location, ') ')" /></xsl:for-each></Paragraph>
            </xsl:if>
          </ListItem>
        </xsl:for-each>
      </List>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
